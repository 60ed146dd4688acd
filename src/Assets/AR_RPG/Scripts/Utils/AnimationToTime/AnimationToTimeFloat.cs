/*
 * Turns a normalized value into a number between start and end and sends it to the listeners
 * configured on a serializable float UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime
{
    public class AnimationToTimeFloat : ChangeValueToTime
    {
        public float start;
        public float end;
        public FloatTweenCallback floatTweenCallback;

        [Serializable]
        public class FloatTweenCallback : UnityEvent<float>
        {
        }

        public override void ChangeValue(float value)
        {
            if (floatTweenCallback != null)
            {
                // Mathf.Lerp clamps value to 0..1, so start 10, end 20 and value 0.5 send 15.
                var tweenValue = Mathf.Lerp(start, end, value);
                floatTweenCallback.Invoke(tweenValue);
            }
        }
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
