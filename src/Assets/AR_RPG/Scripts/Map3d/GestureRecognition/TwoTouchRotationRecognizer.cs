/*
 * Reports, in degrees through OnRotationFloat, how far a two-finger twist turned since the
 * previous frame. The first two-touch frame after any other touch count only records the angle of
 * the line between the fingers. Later frames send the signed change and keep the new angle for the
 * next comparison.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class TwoTouchRotationRecognizer : RecognizerBase
    {
        public Action<float> OnRotationFloat;
        private bool isStartTwoTouch;
        private float startAngle;
        private float _previousRotation;

        /// <summary>
        /// Angle of the vector from position1 to position2, counterclockwise from +x, in [0, 360).
        /// Vector2.Angle is unsigned and cross.z equals -y, so downward vectors are mirrored:
        /// (0,-1) gives 90, then 270.
        /// </summary>
        public static float AngleBetweenPoints(Vector2 position1, Vector2 position2)
        {
            Vector2 toPosition1 = position2 - position1;
            Vector2 axis = new Vector2(1, 0);
            float angleToPosition1 = Vector2.Angle(toPosition1, axis);

            // Make sure the direction of rotation is correct
            Vector3 cross = Vector3.Cross(toPosition1, axis);
            if (cross.z > 0)
            {
                angleToPosition1 = 360 - angleToPosition1;
            }

            return angleToPosition1;
        }

        protected override void OnUpdateAfter()
        {
            if (GetTouchCount() == 2)
            {
                var touch1 = Input.GetTouch(0).position;
                var touch2 = Input.GetTouch(1).position;

                if (isStartTwoTouch)
                {
                    isStartTwoTouch = false;

                    startAngle = AngleBetweenPoints(touch1, touch2);
                    _previousRotation = startAngle;
                }
                else
                {
                    float currentAngle = AngleBetweenPoints(touch1, touch2);
                    // DeltaAngle wraps across 0/360: previous 350 and current 10 give -20, so a
                    // counterclockwise twist reports a negative value.
                    float NormalizedRotation = Mathf.DeltaAngle(currentAngle, _previousRotation);
                    _previousRotation = currentAngle;

                    OnRotationFloat(NormalizedRotation);
                }
            }
            else
            {
                isStartTwoTouch = true;
            }
        }
    }
}
