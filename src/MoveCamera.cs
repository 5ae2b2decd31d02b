/*
 * A one-finger drag moves the target in the XZ plane opposite to the finger, and every frame the
 * target is clamped to GameController's bounds.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Camera cam;
    public Transform target;

    Vector3 corrPos = Vector3.zero;

	void Update () 
    {
        if (Input.touchCount == 1)
        {
            // Scaling by orthographic size keeps the pan speed in step with zoom: a 10-pixel drag
            // in x at size 20 moves the target -10 in x.
            if (Input.GetTouch(0).deltaPosition.x != 0 || Input.GetTouch(0).deltaPosition.y != 0)
                target.position += new Vector3(-Input.GetTouch(0).deltaPosition.x, 0, -Input.GetTouch(0).deltaPosition.y) * cam.orthographicSize / 20;
        }

        // The clamping runs every frame, even with no touch.
        corrPos = target.position;
        if (target.position.x < GameController.instance.minX)
            corrPos.x = GameController.instance.minX;
        if (target.position.x > GameController.instance.maxX)
            corrPos.x = GameController.instance.maxX;
        if (target.position.z < GameController.instance.minZ)
            corrPos.z = GameController.instance.minZ;
        if (target.position.z > GameController.instance.maxZ)
            corrPos.z = GameController.instance.maxZ;
        target.position = corrPos;
	}
}
