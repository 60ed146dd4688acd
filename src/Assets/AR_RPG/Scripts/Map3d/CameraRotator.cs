/*
 * Rotates this object around its vertical axis from horizontal pointer drags. Touch count, or the
 * left mouse button without touch support, decides whether something is pressed, and the mouse
 * position gives the location. A drag starts only after the pointer moves startDragDistance away
 * from where the press began, and two or more touches cancel it.
 */
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Scripts;
using UnityEngine;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class CameraRotator : MonoBehaviour
    {
        /// <summary>
        /// Static, so one value is shared by every CameraRotator.
        /// </summary>
        public static float startDragDistance = 4;
        private bool isDragStart = false;
        private bool hasStartTouch = false;
        private Vector2 startTouch;
        public float referenceResolution = 400;
        
        void Start()
        {
        }

        public int GetTouchCount()
        {
            if (Input.touchSupported)
            {
                return Input.touchCount;
            }
            else
            {
                return Input.GetMouseButton(0) ? 1 : 0;
            }
        }

        
        public Vector2 GetInputPosition()
        {
            return Input.mousePosition;
        }
        
        
        private void OnDeltaMouseMove(Vector2 delta)
        {
            // Scales pixels by screen width so the same fraction of the screen gives the same
            // turn. On an 800-pixel-wide screen a 20-pixel move gives 20 * 400 / 800 = 10 degrees.
            var angle = delta.x * (referenceResolution / Screen.width);
            
            transform.Rotate(0f, angle, 0f);
        }

        private void Update()
        {
            if (GetTouchCount() == 0)
            {
                isDragStart = false;
                hasStartTouch = false;
            }

            //двойное касание экрана
            if (GetTouchCount() > 1)
            {
                hasStartTouch = false;
                return;
            }


            Vector2 currentTouch = GetInputPosition();
            if (!hasStartTouch)
            {
                startTouch = currentTouch;
                // Stays false while nothing is pressed, so the start point keeps following the
                // pointer and hovering never starts a drag.
                hasStartTouch = GetTouchCount() > 0;
            }

            //Пока создается линия с точек, то ждём пока линия превысит допустимую длину
            if (!isDragStart)
            {
                if ((startTouch - currentTouch).magnitude < startDragDistance)
                {
                    return;
                }
            }

            isDragStart = true;

            Vector2 deltaPosition = startTouch - currentTouch;
            startTouch = currentTouch;
            OnDeltaMouseMove(deltaPosition);
        }
    }
}
