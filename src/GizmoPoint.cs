/*
 * Draws an editor gizmo sphere of radius sizePoint at this object's position, visible in the Scene
 * view.
 */
using UnityEngine;

public class GizmoPoint : MonoBehaviour
{
    public float sizePoint = 1;
    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, sizePoint);
    }
}
