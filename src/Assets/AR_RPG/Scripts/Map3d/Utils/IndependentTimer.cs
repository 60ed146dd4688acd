using System;
using System.Collections;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Utils
{
    /// <summary>
    /// A delay that runs on its own object, so hiding or disabling the caller does not stop it.
    /// The object goes away once the callback has run, or with the scene.
    /// </summary>
    public class IndependentTimer : MonoBehaviour
    {
        public static IndependentTimer StartDelay(float seconds, Action<IndependentTimer> OnEnd)
        {
            var timer = new GameObject("IndependentTimer").AddComponent<IndependentTimer>();
            timer.StartCoroutine(timer.Delay(seconds, OnEnd));
            return timer;
        }

        private IEnumerator Delay(float seconds, Action<IndependentTimer> OnEnd)
        {
            yield return new WaitForSeconds(seconds);

            if (OnEnd != null)
            {
                OnEnd(this);
            }

            Destroy(gameObject);
        }
    }
}
