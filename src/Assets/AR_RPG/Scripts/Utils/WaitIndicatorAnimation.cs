/*
 * Shows and hides a wait indicator by playing showAnimation over durationShowHide. Show activates
 * the object first, because a coroutine cannot start on an inactive object. Hide plays with its
 * last flag true and deactivates the object only after that coroutine finishes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class WaitIndicatorAnimation : MonoBehaviour
    {
        public Assets.AR_RPG.Scripts.Utils.AnimationToTime.AnimationToTimeMassive showAnimation;

        public float durationShowHide = .5f;

        public void Show()
        {
            gameObject.SetActive(true);
            StartCoroutine(showAnimation.PlayToTime(durationShowHide, null, false));
        }

        public void Hide()
        {
            StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, showAnimation.PlayToTime(durationShowHide, null, true), transform1 => {
                gameObject.SetActive(false);
            }));
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
