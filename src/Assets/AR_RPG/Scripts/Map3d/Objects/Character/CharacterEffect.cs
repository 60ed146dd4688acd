/*
 * Switches a character's creation effect and tutorial marker effect on and off. The tutorial
 * effect appears after a delay, using enumerators that Update steps by hand instead of
 * StartCoroutine. Clearing the list therefore cancels any pending appearance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Character
{
    public class CharacterEffect : MonoBehaviour
    {
        public Transform effectCreate;
        public Transform effectTutorialMarker;
        private List<IEnumerator> Coroutines = new List<IEnumerator>();

        public void PlayEffectCreate()
        {
            effectCreate.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each call queues a separate enumerator, so several delays can run at once.
        /// </summary>
        public void PlayMarkerTutorialEffect(float delay)
        {
            Coroutines.Add(EPlayMarkerTutorialEffect(delay));
        }

        /// <summary>
        /// The first yield skips the frame of the call, and the delay then counts down by frame
        /// time. With delay 0, the effect turns on at the second Update after the call. With 0.5 at
        /// 30 frames per second, it takes about 15 frames more.
        /// </summary>
        private IEnumerator EPlayMarkerTutorialEffect(float delay)
        {
            yield return null;
            while (delay > 0)
            {
                delay -= Time.deltaTime;
                yield return null;
            }

            effectTutorialMarker.gameObject.SetActive(true);
        }

        public void StopEffectCreate()
        {
            effectCreate.gameObject.SetActive(false);
        }

        public void StopEffectTutorMarker()
        {
            // Clearing drops any pending delays, so the effect cannot come back on after being
            // hidden.
            Coroutines.Clear();
            effectTutorialMarker.gameObject.SetActive(false);
        }

        void Update()
        {
            if (Coroutines != null && Coroutines.Count > 0)
            {
                // A copy is iterated because finished enumerators are removed from the list inside
                // the loop.
                var tCoroutines = Coroutines.ToArray();
                foreach (IEnumerator IE in tCoroutines)
                {
                    if (!IE.MoveNext()) Coroutines.Remove(IE);
                }
            }
        }
    }
}
