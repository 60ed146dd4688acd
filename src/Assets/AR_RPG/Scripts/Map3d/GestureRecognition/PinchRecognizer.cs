/*
 * Turns mouse-wheel scrolling or a two-finger pinch into one float per frame for OnPinchFloat. A
 * wheel move takes precedence over touches for that frame.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    class PinchRecognizer : RecognizerBase
    {
        public Action<float> OnPinchFloat;
        private float currentValue;
        
        bool isStartTwoTouch = true;
        
        protected override void OnUpdateAfter()
        {
            float d = Input.GetAxis("Mouse ScrollWheel");
            if (d > 0f || d < 0f )
            {
                OnPinchFloat(d * 200);
                return;
            }
            
            // Only reachable on touch devices, since without touch support the count never exceeds
            // one.
            if (GetTouchCount() == 2)
            {
                //Два пальца
                Vector2 firstPoint = Input.GetTouch(0).position;
                Vector2 secondPoint = Input.GetTouch(1).position;

                var distance = (firstPoint - secondPoint).magnitude;
                if (isStartTwoTouch)
                {
                    isStartTwoTouch = false;
                    currentValue = distance;
                }
                else
                {
                    // Fingers moving apart give a negative value. On an 800-pixel-wide screen,
                    // going from 300 to 320 pixels apart gives -20 * 400 / 800 = -10.
                    var delta = currentValue - distance;
                    OnPinchFloat(delta * (referenceResolution / Screen.width));
                    currentValue = distance;
                }
            }
            else
            {
                isStartTwoTouch = true;
            }
        }
    }
}
