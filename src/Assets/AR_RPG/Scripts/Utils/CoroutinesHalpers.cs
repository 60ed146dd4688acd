using System;
using System.Collections;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    /// <summary>
    /// Coroutines to start with the owner's StartCoroutine; each callback runs once, at the end.
    /// </summary>
    public static class CoroutinesHalpers
    {
        /// <summary>
        /// Runs the coroutine to its end, then calls OnEnd with the owner's transform.
        /// </summary>
        public static IEnumerator WaitCoroutine(MonoBehaviour mono, IEnumerator coroutine, Action<Transform> OnEnd)
        {
            yield return coroutine;
            LanchAction(OnEnd, mono.transform);
        }

        /// <summary>
        /// Waits the given seconds of game time, then calls OnEnd with the owner's transform.
        /// </summary>
        public static IEnumerator WaitForSecondCallback(MonoBehaviour mono, float seconds, Action<Transform> OnEnd)
        {
            yield return new WaitForSeconds(seconds);
            LanchAction(OnEnd, mono.transform);
        }

        /// <summary>
        /// Moves a value from 0 to 1 (from 1 to 0 with isReverse) over duration seconds, passing it
        /// to OnChange once a frame. The last value passed is exactly 1 (0), then OnEnd runs. A
        /// duration of 0 or less jumps straight to the end.
        /// </summary>
        public static IEnumerator ChageFloatToTime2(MonoBehaviour mono, float duration, bool isReverse,
            Action<float> OnChange, Action OnEnd)
        {
            float t = 0;
            while (duration > 0 && t < 1)
            {
                if (OnChange != null)
                    OnChange(isReverse ? 1 - t : t);
                yield return null;
                t += Time.deltaTime / duration;
            }

            if (OnChange != null)
                OnChange(isReverse ? 0 : 1);
            if (OnEnd != null)
                OnEnd();
        }

        private static void LanchAction(Action<Transform> OnEnd, Transform tr)
        {
            if (OnEnd != null)
            {
                OnEnd(tr);
            }
        }
    }
}
