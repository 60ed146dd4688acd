/*
 * Keeps a UI text marker over a 3D model and flashes coloured text there. Every frame, the model's
 * position is projected to the screen through the model camera. That screen point is mapped back
 * onto markerRect's plane through the GUI camera, and the marker is placed there plus
 * offsetToSprite. The class runs in the editor too, so the tracking shows there.
 */
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using AnimationToTime = Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena
{
    [ExecuteInEditMode()]
    public class GUIFlashTextCharacter : MonoBehaviour
    {
        public UnityEngine.Camera cameraModels;
        public UnityEngine.Camera cameraGui;
        public Vector3 offsetToSprite;
        public Transform modelRoot;
        public Transform thisRoot;
        public RectTransform markerRect;
        public Text textLabel;
        
        public AnimationToTime.AnimationToTimeMassive animationFlash;

        public void FlashText(string text, float duration, Color color)
        {
            // Shown first, because the coroutine below can only start on an active object.
            Show();
            textLabel.color = color;
            textLabel.text = text;
            StartCoroutine(animationFlash.PlayToTime(duration));
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetPositionToFighter(Transform fighter)
        {
            // Without a model, the marker stays where it was last placed.
            if (fighter == null)
                return;

            var screenPoint = RectTransformUtility.WorldToScreenPoint(cameraModels, fighter.position);
            Vector3 worldPoint;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(markerRect, screenPoint, cameraGui, out worldPoint);
            thisRoot.position = worldPoint;

            thisRoot.position += offsetToSprite;
        }

        void Update()
        {
            SetPositionToFighter(modelRoot);
        }
    }
}
