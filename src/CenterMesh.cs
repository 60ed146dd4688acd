/*
 * Moves this object so that a point of its mesh bounds lands on its parent's position:
 * SetCenterMesh aligns the bounds center, and SetGtoundMesh aligns the center of the minimum-z
 * face.
 */
using UnityEngine;

public class CenterMesh : MonoBehaviour
{
    public MeshFilter meshFilter;

    public void SetCenterMesh()
    {
        var bounds = this.GetComponent<MeshFilter>().sharedMesh.bounds;
        var parentPos = this.transform.parent.position;
        // This is the pivot's world offset from the bounds center; for a center 1 unit above the
        // pivot, the pivot ends 1 unit below the parent.
        var centerErr = (this.transform.position - this.transform.TransformPoint(bounds.center));
        this.transform.position = parentPos + centerErr;
    }

    public void SetGtoundMesh()
    {
        var bounds = this.GetComponent<MeshFilter>().sharedMesh.bounds;
        var parentPos = this.transform.parent.position;
        var groundPointLocal = new Vector3(bounds.center.x, bounds.center.y, bounds.min.z);
        var groundPointWorld = this.transform.TransformPoint(groundPointLocal);
        var offset = (this.transform.position - groundPointWorld);
        this.transform.position = parentPos + offset;
    }
}
