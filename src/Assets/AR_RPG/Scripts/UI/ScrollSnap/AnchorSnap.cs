/*
 * Each frame, keeps modelScroll horizontally aligned with this UI object: its position is
 * projected to screen space through cameraScrollUI, then back into the world through cameraModel
 * at depth offset, and only the x coordinate is copied.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.ScrollSnap
{
    public class AnchorSnap : MonoBehaviour
    {
        public Transform modelScroll;
        public Camera cameraModel;
        public Camera cameraScrollUI;

        public float offset = 1;

        public void Update()
        {
            if (modelScroll == null)
            {
                return;
            }

            var screen = cameraScrollUI.WorldToScreenPoint(transform.position);
            var screenWorld =
                cameraModel.ScreenToWorldPoint(new Vector3(screen.x, screen.y, offset));

            modelScroll.transform.position = new Vector3(screenWorld.x, modelScroll.transform.position.y,
                modelScroll.transform.position.z);
        }
    }
}
