/*
 * Maps a normalized value to CanvasGroup alpha by linear interpolation, with no clamping here; for
 * example, start 0, end 1 and value 0.25 give alpha 0.25.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime
{
    public class AnimationToTimeChangeCanvasGroup : ChangeValueToTime
    {
        public CanvasGroup canvasGroup;
        public float startAlpha;
        public float endAlpha;

        public override void ChangeValue(float value)
        {
            canvasGroup.alpha = startAlpha + (endAlpha - startAlpha) * value;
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
