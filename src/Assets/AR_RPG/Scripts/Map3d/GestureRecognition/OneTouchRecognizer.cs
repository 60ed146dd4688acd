/*
 * Detects a tap. A single press that ends within pixelDragThreshold of where it began reports the
 * release position through OnTouch, which must be assigned. A second finger cancels the tap.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class OneTouchRecognizer : RecognizerBase
    {
        public Action<Vector2> OnTouch;

        private Vector2 lastInputPosition;
        private bool isStartTouch = false;

        protected override void OnUpdateAfter()
        {
            if (GetTouchCount() == 1 && !isStartTouch)
            {
                isStartTouch = true;
                lastInputPosition = GetInputPosition();
            }

            if (GetTouchCount() > 1)
            {
                isStartTouch = false;
                return;
            }

            if (GetTouchCount() == 0 && isStartTouch)
            {
                //в этом поинте косание пальца закончилась и мы проверяем, если точки разные то записываем разницу
                var end = GetInputPosition();
                // The distance must be strictly below the threshold: with 10, a press at (100,100)
                // released at (106,108) is exactly 10 away and is not a tap.
                var dragDistance = Vector2.Distance(lastInputPosition, end);
                if (dragDistance < pixelDragThreshold)
                {
                    OnTouch(end);
                }

                isStartTouch = false;
            }
        }
    }
}
