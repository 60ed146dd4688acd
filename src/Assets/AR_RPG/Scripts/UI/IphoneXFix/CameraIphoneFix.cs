/*
 * On start, if the screen is more than twice as tall as it is wide, limits the camera to a
 * horizontal band and makes sure the global black back camera exists. For example, 2436×1125 gives
 * a ratio of about 2.17.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI.IphoneXFix
{
    [DisallowMultipleComponent]
    public class CameraIphoneFix : MonoBehaviour
    {
        private Camera cameraMain;

        /// <summary>
        /// Viewport starts at 5% from the bottom and is 91% tall, leaving 4% empty at the top.
        /// </summary>
        private Rect viewRect = new Rect(0f, 0.05f, 1, 0.91f);

        void Start()
        {
            var ratioScreen = (float) Screen.height/Screen.width;

            if (cameraMain == null)
            {
                cameraMain = GetComponent<Camera>();
            }

            if (cameraMain == null) return;

            if (ratioScreen > 2)
            {
                cameraMain.rect = viewRect;
                IphoneXFixBackCameraGlobal.SetIfNeed();
            }
        }

    
    }
}
