using UnityEngine;

/// <summary>
/// An explosion effect that goes back to its pool after its lifetime.
/// </summary>
public class ExplosionController : MonoBehaviour
{
    public float lifetime = 1f;

    public void Launch(Vector3 where, float size)
    {
        transform.position = where;
        transform.localScale = Vector3.one * size;
        gameObject.SetActive(true);
        Invoke("Back", lifetime);
    }

    void Back()
    {
        gameObject.SetActive(false);
    }
}
