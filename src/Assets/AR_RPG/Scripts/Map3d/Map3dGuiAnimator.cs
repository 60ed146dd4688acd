using System;
using System.Collections;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
    /// <summary>
    /// Moves the map's own GUI panels out and back in; the elements the map shares with the AR
    /// view are not in animationHide and stay where they are.
    /// </summary>
    public class Map3dGuiAnimator : MonoBehaviour
    {
        /// <summary>
        /// At 0 the panels are in place, at 1 they are hidden.
        /// </summary>
        public AnimationToTimeMassive animationHide;
        public float duration = 0.5f;

        public IEnumerator HideAllWithoutShareElementsEnumerator(Action OnEnd)
        {
            yield return animationHide.PlayToTime(duration, null, false);

            if (OnEnd != null)
            {
                OnEnd();
            }
        }

        public IEnumerator ShowAllWithoutShareElementsEnumerator(Action OnEnd)
        {
            yield return animationHide.PlayToTime(duration, null, true);

            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
