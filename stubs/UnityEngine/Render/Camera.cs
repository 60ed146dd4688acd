// Stand-in for the Unity engine's cameras and physics queries: Camera projects between world and screen
// with plain math; Physics casts rays against the box and sphere colliders in the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        /// <summary>The part of the screen the camera draws to, from 0 to 1.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        Rect PixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

        // Half the size of the view at a distance in front of the camera.
        Vector2 HalfExtent(float distance)
        {
            var r = PixelRect;
            float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(half * (r.height > 0f ? r.width / r.height : 1f), half);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfExtent(local.z);
            float vx = half.x == 0f ? 0.5f : (local.x / half.x + 1f) * 0.5f, vy = half.y == 0f ? 0.5f : (local.y / half.y + 1f) * 0.5f;
            var r = PixelRect;
            return new Vector3(r.x + vx * r.width, r.y + vy * r.height, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = PixelRect;
            float vx = r.width == 0f ? 0f : (position.x - r.x) / r.width, vy = r.height == 0f ? 0f : (position.y - r.y) / r.height;
            var half = HalfExtent(position.z);
            var local = new Vector3((vx * 2f - 1f) * half.x, (vy * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.forward);
            var further = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, further - near);
        }
    }

    public struct Ray
    {
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>A trigger reports what enters and leaves it (TriggerContacts) instead of stopping it.</summary>
        public bool isTrigger { get; set; }

        // The box, in the collider's own space, that a ray is tested against.
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
        internal virtual bool Sphere { get { return false; } }

        internal bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var t = transform;
            var box = LocalBox;
            if (Sphere)
            {
                // A sphere scales with the largest axis of the object's scale.
                var s = t.lossyScale;
                float radius = box.extents.x * Mathf.Max(Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)), Mathf.Abs(s.z));
                var c = t.TransformPoint(box.center);
                var oc = ray.origin - c;
                float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - radius * radius, disc = b * b - q;
                if (disc < 0f) return false;
                float dist = -b - Mathf.Sqrt(disc);
                // A ray whose origin is inside the sphere gets a hit at distance 0 here, whereas
                // Unity's raycast does not report a collider that the ray starts inside.
                if (dist < 0f) dist = q <= 0f ? 0f : -1f;
                if (dist < 0f || dist > maxDistance) return false;
                var p = ray.GetPoint(dist);
                hit = new RaycastHit { point = p, distance = dist, collider = this };
                return true;
            }
            // A box: the slab test in the collider's own space.
            var o = t.InverseTransformPoint(ray.origin);
            var d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = box.min[i], hi = box.max[i];
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tMin) tMin = t1;
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            // As with the sphere, an origin inside the box gives a hit at distance 0 here, whereas
            // Unity skips colliders that contain the ray's origin.
            float at = tMin >= 0f ? tMin : (tMax >= 0f ? 0f : -1f);
            if (at < 0f) return false;
            var point = t.TransformPoint(o + d * at);
            float distance = Vector3.Distance(ray.origin, point);
            if (distance > maxDistance) return false;
            hit = new RaycastHit { point = point, distance = distance, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
        internal override bool Sphere { get { return true; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit hit;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, maxDistance, out hit)) hits.Add(hit);
            }
            // The hits are sorted nearest first here, whereas Unity's RaycastAll returns them in
            // no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.FirstOrDefault();
            return all.Length > 0;
        }
    }
}
