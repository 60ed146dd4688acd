using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    /// <summary>
    /// Put on the camera that looks at the 3D map; makes it reachable as MapCamera.mapCamera for
    /// the objects that face it.
    /// </summary>
    public class MapCamera : MonoBehaviour
    {
        public static Camera mapCamera;

        private void Awake()
        {
            mapCamera = GetComponent<Camera>();
        }
    }
}
