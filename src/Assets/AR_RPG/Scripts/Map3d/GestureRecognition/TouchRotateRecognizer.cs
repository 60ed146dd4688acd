/*
 * Turns a one-finger drag into incremental horizontal rotation values sent through OnRotate, each
 * measured from the last reported position. Zero or several touches reset the gesture. No value is
 * sent until IsDragThreshold accepts the movement since that position.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class TouchRotateRecognizer : RecognizerBase
    {
        public Action<float> OnRotate;
        private bool isStartTouch;
        private Vector2 lastInputPosition;
        private Vector2 startInputPosition;

        protected override void OnUpdateAfter()
        {
            if (GetTouchCount() == 1 && !isStartTouch)
            {
                isStartTouch = true;
                lastInputPosition = GetInputPosition();
            }

            if (GetTouchCount() == 0 || GetTouchCount() > 1)
            {
                isStartTouch = false;
                isStartDrag = false;
                return;
            }

            Vector2 inputPosition = GetInputPosition();

            // lastInputPosition only advances after a report, so small moves add up until they
            // pass the threshold.
            if (!IsDragThreshold(lastInputPosition, inputPosition))
            {
                return;
            }

            if (isStartTouch)
            {
                // Last minus current, so a rightward drag yields a negative value; the factor
                // rescales pixels by screen width.
                var delta = lastInputPosition - inputPosition;
                float rotateX = delta.x * (this.referenceResolution / Screen.width);

                if (OnRotate != null)
                {
                    OnRotate(rotateX);
                }
                lastInputPosition = inputPosition;
            }
        }
    }
}
