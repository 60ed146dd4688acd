using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using AnimationToTime = Assets.AR_RPG.Scripts.Utils.AnimationToTime;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class FlashTextToModel : MonoBehaviour
    {
        public TextMesh textLabel;
        public AnimationToTime.AnimationToTimeMassive animationShow;

        /// <summary>
        /// Sets the 3D text label, then plays the show animation over the given duration on this
        /// component's coroutine.
        /// </summary>
        public void FlashText(string text, float duration)
        {
            textLabel.text = text;

            StartCoroutine(animationShow.PlayToTime(duration));
        }
    }
}
