/*
 * Shows and hides a background by playing its animation over half a second, then calls the given
 * callback when the animation finishes.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.LoadScenes
{
    public class Background : MonoBehaviour
    {
        [SerializeField] public AnimationToTimeMassive animationBackground;

        private float duration = 0.5f;
        
        public void Show(System.Action OnEnd)
        {
            gameObject.SetActive(true);
            StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, animationBackground.PlayToTime(duration), (t) =>
            {
                OnEnd?.Invoke();
            }));
        }

        /// <summary>
        /// The object is activated first because a coroutine can only be started on an active
        /// GameObject; it is deactivated again after the animation, run with the extra true
        /// argument, completes.
        /// </summary>
        public void Hide(System.Action OnEnd)
        {
            gameObject.SetActive(true);
            animationBackground.gameObject.SetActive(true);
            StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, animationBackground.PlayToTime(duration, null, true), (t) =>
            {
                gameObject.SetActive(false);
                OnEnd?.Invoke();
            }));
        }
    }
}
