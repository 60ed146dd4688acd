/*
 * Creates, at most once per static lifetime, a persistent "BackCameraGlobal" camera that clears
 * the screen to black. It fills areas outside the narrowed viewports of other cameras.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI.IphoneXFix
{
    public class IphoneXFixBackCameraGlobal : MonoBehaviour
    {
        private Camera cameraClear;

        private static IphoneXFixBackCameraGlobal instance;

        public static void SetIfNeed()
        {
            if (instance == null)
            {
                var go = new GameObject("BackCameraGlobal");

                instance = go.AddComponent<IphoneXFixBackCameraGlobal>();

                instance.Init();
            }
        }

        private void Init()
        {
            cameraClear = gameObject.AddComponent<Camera>();

            // Lowest depth so it renders before other cameras; a culling mask of 0 draws no
            // objects, only the black clear.
            cameraClear.depth = -100;
            cameraClear.cullingMask = 0;
            cameraClear.clearFlags = CameraClearFlags.SolidColor;
            cameraClear.backgroundColor = Color.black;

            DontDestroyOnLoad(gameObject);
        }
    }
}
