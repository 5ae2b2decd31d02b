/*
 * A two-finger pinch changes the orthographic size, or the field of view for a perspective camera,
 * by the change in distance between the fingers. maxZoom is the smallest size (closest view) and
 * minZoom the largest.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    public Camera cam;

    public float perspectiveZoomSpeed = .5f;
    public float orthoZoomSpeed = .5f;
    public float maxZoom = 4f;
    public float minZoom = 19f;

	void Start () 
    {
        // Starts fully zoomed out.
        cam.orthographicSize = minZoom;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers move closer, which grows the size and zooms out: a
            // distance going from 200 to 180 gives 20, adding 10 at speed 0.5.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            if (cam.orthographic)
            {
                cam.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
                // Keeps the size between maxZoom (4) and minZoom (19).
                cam.orthographicSize = Mathf.Min(Mathf.Max(cam.orthographicSize, maxZoom), minZoom);
            }
            else
            {
                cam.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
                cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, 0.1f, 179.9f);
            }
        }
	}
}
