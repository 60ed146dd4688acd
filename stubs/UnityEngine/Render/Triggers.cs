// Stand-in for the Unity engine: trigger contacts. Each frame after FixedUpdate, a trigger collider that has
// come to overlap another collider sends OnTriggerEnter(other) to the scripts of both objects, and
// OnTriggerExit(other) when they part; the overlap is of their boxes in world space (a sphere by the box around
// it). There are no rigidbodies: every collider counts as one that may move. A collider switched off, or whose
// object is deactivated or destroyed, leaves without an exit, as in Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class TriggerContacts
    {
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                var trigger = colliders[i];
                if (!trigger.isTrigger) continue;
                var box = WorldBox(trigger);
                for (int j = 0; j < colliders.Count; j++)
                {
                    var other = colliders[j];
                    // Two triggers make one contact, counted from the first of them.
                    if (other.gameObject == trigger.gameObject || (other.isTrigger && j < i)) continue;
                    if (Overlap(box, WorldBox(other))) now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
                }
            }
            var before = touching;
            touching = now;
            foreach (var pair in now.Where(p => !before.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
            foreach (var pair in before.Where(p => !now.Contains(p) && Live(p.Key) && Live(p.Value)).ToList()) Send(pair, "OnTriggerExit");
        }

        static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (var mb in pair.Key.GetComponents<MonoBehaviour>()) PlayerLoop.CallMessage(mb, message, pair.Value);
            foreach (var mb in pair.Value.GetComponents<MonoBehaviour>()) PlayerLoop.CallMessage(mb, message, pair.Key);
        }

        static Bounds WorldBox(Collider c)
        {
            var t = c.transform;
            var local = c.LocalBox;
            if (c.Sphere)
            {
                var s = t.lossyScale;
                float radius = local.extents.x * Mathf.Max(Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)), Mathf.Abs(s.z));
                return new Bounds(t.TransformPoint(local.center), Vector3.one * radius * 2f);
            }
            Vector3 lo = t.TransformPoint(local.min), hi = lo;
            for (int k = 0; k < 8; k++)
            {
                var corner = new Vector3((k & 1) == 0 ? local.min.x : local.max.x, (k & 2) == 0 ? local.min.y : local.max.y, (k & 4) == 0 ? local.min.z : local.max.z);
                var p = t.TransformPoint(corner);
                lo = Vector3.Min(lo, p);
                hi = Vector3.Max(hi, p);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>Boxes that only touch do not overlap.</summary>
        static bool Overlap(Bounds a, Bounds b)
        {
            for (int k = 0; k < 3; k++)
                if (a.max[k] <= b.min[k] || b.max[k] <= a.min[k]) return false;
            return true;
        }
    }
}
