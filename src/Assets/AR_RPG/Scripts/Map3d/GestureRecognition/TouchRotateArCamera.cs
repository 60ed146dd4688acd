/*
 * Rotates a camera root by dragging one finger or holding the left mouse button. Each rotation is
 * measured from where the drag began, not from the previous frame. On the first single-touch
 * frame, Update latches a start pointer position and the start rotation. Each later frame sets the
 * rotation to that start plus a screen-scaled offset, with pitch clamped. A touch that begins over
 * any UI raycast target does not rotate, and lifting or adding fingers resets the gesture.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class TouchRotateArCamera : MonoBehaviour
    {
        /// <summary>
        /// Lower (x) and upper (y) limits, in degrees, for the pitch clamp in Update.
        /// </summary>
        [MinMaxSlider(-100, 100)]
        public Vector2 rangeY;
        public Transform rootCamera;
        public float rotateSpeedX = 100;
        public float rotateSpeedY = 100;
        public Vector2 workScreen = new Vector2(400, 600);
        private Vector3 startRotate;
        private Vector3 currentRotation;
        private Vector2 startPosition;
        private bool isStartTouch;
        private float rotX;
        private float rotY;

        /// <summary>
        /// True when an EventSystem raycast at the point hits anything; false when there is no
        /// current EventSystem.
        /// </summary>
        protected bool CheckUi(Vector2 screenPosition)
        {
            if (EventSystem.current != null)
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = screenPosition;
                List<RaycastResult> listHits = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, listHits);

                if (listHits.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        protected int GetTouchCount()
        {
            if (Input.touchSupported)
            {
                return Input.touchCount;
            }
            return Input.GetMouseButton(0) ? 1 : 0;
        }

        /// <summary>
        /// Mouse position is read for both touch and mouse input.
        /// </summary>
        protected Vector2 GetInputPosition()
        {
            return Input.mousePosition;
        }

        public void Update()
        {
            if (GetTouchCount() == 1)
            {
                if (!isStartTouch)
                {
                    // While this stays false, the next single-touch frame samples the start again,
                    // so rotation begins once the pointer is off UI.
                    isStartTouch = !CheckUi(GetInputPosition());
                    startPosition = GetInputPosition();

                    startRotate = rootCamera.eulerAngles;
                    // eulerAngles.x comes back in 0..360; mapping 350 to -10 lets the clamp
                    // against a negative lower bound work.
                    if (startRotate.x > 180)
                    {
                        startRotate = new Vector3(startRotate.x - 360, startRotate.y, startRotate.z);
                    }
                }

                if (isStartTouch)
                {
                    var delta = GetInputPosition() - startPosition;
                    // Example: a 100 px rightward drag with speed 100, workScreen.x 400 and
                    // Screen.width 1080 gives -100*100*400/1080 ≈ -3703.7 degrees of yaw.
                    rotX = -delta.x * rotateSpeedX * workScreen.x / Screen.width;
                    rotY = delta.y * rotateSpeedY * workScreen.y / Screen.height;

                    // Vertical drag drives pitch (x) and horizontal drag drives yaw (y).
                    currentRotation = startRotate + new Vector3(rotY, rotX, 0);
                    currentRotation = new Vector3(
                        Mathf.Clamp(currentRotation.x, rangeY.x, rangeY.y),
                        currentRotation.y,
                        currentRotation.z
                    );
                    rootCamera.eulerAngles = currentRotation;
                }
            }
            else
            {
                isStartTouch = false;
            }
        }
    }
}
