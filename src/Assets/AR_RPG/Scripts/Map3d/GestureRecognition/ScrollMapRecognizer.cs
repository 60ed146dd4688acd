/*
 * Reports single-finger drag movement through OnUpdateCoord as the difference from the last
 * reported position, in steps of at least pixelDragThreshold pixels.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class ScrollMapRecognizer : RecognizerBase
    {
        private bool isStartTouch;
        
        private Vector2 lastInputPosition;
        
        public Action<Vector2> OnUpdateCoord;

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
            }
			
            //двойное косание экрана
            if (GetTouchCount() > 1)
            {
                return;
            }

            //Обновление текущей позиции
            var currentPosition = GetInputPosition();

            // Small moves add up until they reach the threshold: with 10, moves of 5 and then 5
            // pixels are reported together as one delta of length 10.
            var distance = (lastInputPosition - currentPosition).magnitude;
            
            //Пока создается линия с точек, то ждём пока линия превысит допустимую длину
            if ( distance < pixelDragThreshold)
            {
                return;
            }

            // The stored position only advances while a press is active, and the delta is last
            // minus current, so dragging right by 12 pixels gives (-12, 0).
            if (isStartTouch)
            {
                var delta = lastInputPosition - currentPosition;

                if (OnUpdateCoord != null)
                    OnUpdateCoord(delta);
                
                lastInputPosition = currentPosition;
            }
        }
    }
}
