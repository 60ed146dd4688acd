// Stands in for Unity Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput):
// named virtual axes; SetAxis is the Player's and tests' way to move one (an unknown axis reads 0).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }

        public static void UnRegisterVirtualAxis(string name) { axes.Remove(name); }

        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
        }

        /// <summary>Hook for the Player and tests: sets an axis, registering it if needed.</summary>
        public static void SetAxis(string name, float value)
        {
            VirtualAxis axis;
            if (!axes.TryGetValue(name, out axis)) RegisterVirtualAxis(axis = new VirtualAxis(name));
            axis.Update(value);
        }

        public class VirtualAxis
        {
            public VirtualAxis(string name) { this.name = name; }
            public string name { get; private set; }
            public float GetValue { get; private set; }
            public void Update(float value) { GetValue = value; }
        }
    }
}
