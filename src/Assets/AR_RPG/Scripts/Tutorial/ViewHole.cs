/*
 * Keeps a rectangle placed over a target UI element and sized to it. SelectRectTransform stops any
 * earlier tracking and starts a coroutine that runs every frame until it is stopped or the object
 * is deactivated. Each frame it turns the target's world position into a screen point with the GUI
 * camera, then into the local space of this rect's parent with thisCamera.
 */
using System.Collections;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class ViewHole : MonoBehaviour
    {
        public RectTransform thisRect;
        public Camera thisCamera;

        private Canvas canvasGui;
        private Camera cameraGui;

        public void SetInfo(Camera cameraGui, Canvas canvasGui)
        {
            this.canvasGui = canvasGui;
            this.cameraGui = cameraGui;
        }

        public void SelectRectTransform(RectTransform selectRect)
        {
            StopAllCoroutines();
            StartCoroutine(IESelectRectTransform(selectRect));
        }

        private IEnumerator IESelectRectTransform(RectTransform selectRect)
        {
            while (true)
            {
                var screeePos = RectTransformUtility.WorldToScreenPoint(cameraGui, selectRect.transform.position);

                var locPosition = new Vector2();
                RectTransformUtility.ScreenPointToLocalPointInRectangle(thisRect.parent.GetComponent<RectTransform>(), screeePos, thisCamera, out locPosition);
                thisRect.localPosition = locPosition;

                // PixelAdjustRect gives the target's rect snapped to pixels for the canvas, and
                // its width and height become this rect's size.
                var Size = RectTransformUtility.PixelAdjustRect(selectRect, canvasGui);
                thisRect.sizeDelta =  new Vector2(Size.width, Size.height);
                
                yield return null;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
