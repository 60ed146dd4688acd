/*
 * Forwards one normalized value to several ITime components by assigning each one's time, so each
 * applies its own clamp, reverse flag and ChangeValue.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime
{
    public class AnimationToTimeMassive : ChangeValueToTime
    {
        public  ITime[] anumations;

        public override void ChangeValue(float value)
        {
            if (anumations != null)
            {
                foreach (var v in anumations)
                {
                    v.time = value;
                }
            }
        }

        // Use this for initialization
        void Start()
        {

        }
    }
}
