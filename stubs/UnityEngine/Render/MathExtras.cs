// Stand-in for the Unity engine's value types: members the scripts call beyond the core ones.
namespace UnityEngine
{
    public partial struct Rect
    {
        public bool Overlaps(Rect other, bool allowInverse)
        {
            var self = this;
            if (allowInverse) { self = Ordered(self); other = Ordered(other); }
            return self.Overlaps(other);
        }

        // The same rect with a non-negative width and height.
        static Rect Ordered(Rect r)
        {
            if (r.width < 0f) { r.x += r.width; r.width = -r.width; }
            if (r.height < 0f) { r.y += r.height; r.height = -r.height; }
            return r;
        }
    }
}
