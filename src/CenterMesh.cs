using UnityEngine;

public class CenterMesh : MonoBehaviour
{
    public MeshFilter meshFilter;

    public void SetCenterMesh()
    {
        var size = this.GetComponent<MeshFilter>().sharedMesh.bounds;
        var parentPos = this.transform.parent.position;
        // Puts the bounds centre on the parent: pivot at origin, centre at (1,2,0) and parent at
        // (5,0,0) give (4,-2,0).
        var centerErr = (this.transform.position - this.transform.TransformPoint(size.center));
        this.transform.position = parentPos + centerErr;
    }

    public void SetGtoundMesh()
    {
        var size = this.GetComponent<MeshFilter>().sharedMesh.bounds;
        var parentPos = this.transform.parent.position;
        // Same, but aligns the mesh's local minimum-z face instead of its centre.
        var centerErr = new Vector3(size.center.x, size.center.y, size.min.z);
        var t = this.transform.TransformPoint(centerErr);
        var centerErr1 = (this.transform.position - t);
        this.transform.position = parentPos + centerErr1;
    }
}
