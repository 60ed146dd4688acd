/*
 * On start, on screens more than twice as tall as wide, gives the CanvasScaler the inspector's
 * matchWidthOrHeight value. It also makes sure the global black back camera exists. Without a
 * CanvasScaler nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.IphoneXFix
{
    [DisallowMultipleComponent]
    public class CanvasIphoneXFix : MonoBehaviour
    {
        /// <summary>
        /// Used only on tall screens; 0 matches the canvas to width and 1 to height.
        /// </summary>
        public float matchWidthOrHeight;

        private CanvasScaler canvasScaler;

        private void Start()
        {
            var ratioScreen = (float)Screen.height / Screen.width;

            if (canvasScaler == null)
            {
                canvasScaler = GetComponent<CanvasScaler>();
            }

            if (canvasScaler == null) return;

            if (ratioScreen > 2)
            {
                canvasScaler.matchWidthOrHeight = matchWidthOrHeight;
                IphoneXFixBackCameraGlobal.SetIfNeed();
            }
        }


    }
}
