/*
 * Keeps a hole overlay level with a chosen UI element. SelectRectTransform stores the target and
 * its canvas and activates this object. Each frame, Update turns the target's world position into
 * a screen point through guiCamera, then into the local space of the hole's parent through
 * thisCamera, and moves the hole there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class TutorialHoleyToElement : MonoBehaviour
    {
        public Camera thisCamera;
        public Camera guiCamera;

        public RectTransform rootHole;
        public Canvas canvasGui;
        public RectTransform selectRect;

        public void SetHoleToElement(Image image)
        {
            SelectRectTransform(image.rectTransform, image.canvas);
        }

        public void SelectRectTransform(RectTransform selectRect, Canvas canvasRect)
        {
            canvasGui = canvasRect;
            this.selectRect = selectRect;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            if (canvasGui != null && selectRect != null)
            {
                var screeePos = RectTransformUtility.WorldToScreenPoint(guiCamera, selectRect.transform.position);

                var locPosition = new Vector2();
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rootHole.parent.GetComponent<RectTransform>(), screeePos, thisCamera, out locPosition);
                // Only the y coordinate follows the target. The hole keeps its x and z, so it
                // slides vertically.
                rootHole.localPosition = new Vector3(rootHole.localPosition.x, locPosition.y, rootHole.localPosition.z);
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
