/*
 * In the editor, draws each direct child as a sphere and joins consecutive children with lines in
 * sibling order.
 */
using UnityEngine;

public class RouteGizmos : MonoBehaviour
{
    public Color routeColor = Color.blue;

    void OnDrawGizmos()
    {
        Transform prevNode = null;

        foreach (Transform t in transform)
        {
            Gizmos.color = routeColor;
            Gizmos.DrawSphere(t.position, .5f);

            if (prevNode != null)
                Gizmos.DrawLine(prevNode.position, t.position);
            prevNode = t;
        }
    }
}
