/*
 * Turns a moving marker to face its direction of travel. UpdateAngleModel sets the target heading
 * and triggers the walk animation when the position changes. UpdateAngleLerp eases toward that
 * heading on each call. ToggleSwitchAir changes the heading offset between map and AR.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class MovingMarker : GameMarkerBase
    {
        private float angleStart;

        private double angle;
        private float angleCorrector = 90;

        protected void UpdateAngleModel(MapCoordinates positionToRotation)
        {
            var dis = Vector2.Distance(mapPosition.GetVector2(), positionToRotation.GetVector2());

            // A zero distance keeps the previous heading and skips the move animation.
            if (dis > 0)
            {
                if (model != null && model.characterAnimator != null)
                {
                    model.characterAnimator.UpdateMove();
                }

                angle = GetAngle(positionToRotation);
            }
        }

        /// <summary>
        /// Moves deltaTime × 5 of the remaining rotation per call; at 60 fps that is about 8% per
        /// frame.
        /// </summary>
        protected void UpdateAngleLerp()
        {
            Quaternion targetRotation = Quaternion.Euler(angleStart, (float) (-angle + angleCorrector), 0);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 5f);
        }


        public override void ToggleSwitchAir(bool isAr)
        {
            if (isAr)
            {
                angleCorrector = 180;
            }
            else
            {
                angleCorrector = 90;
            }

            transform.rotation = Quaternion.Euler(angleStart, (float) (-angle + angleCorrector), 0);


            // When reached from SwitchAr, isArMode already matches, so this call returns without
            // calling back here.
            SwitchAr(isAr);
        }
    }
}
