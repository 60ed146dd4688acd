/*
 * Fades an Image by blending its alpha linearly from startAlpha to endAlpha with the normalized
 * value, keeping its red, green and blue channels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime
{
    public class AnimationToTimeChangeImageAlpha : ChangeValueToTime
    {
        public Image image;
        public float startAlpha;
        public float endAlpha;
        public override void ChangeValue(float value)
        {
            // Example: start 1, end 0 and value 0.4 give alpha 0.6.
            image.color = new Color(image.color.r, image.color.g, image.color.b, startAlpha + (endAlpha - startAlpha) * value);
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
