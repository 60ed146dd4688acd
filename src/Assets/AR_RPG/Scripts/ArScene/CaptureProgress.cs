/*
 * Drives the capture ring's image fill for callers that set OnEndFill and call StartCapture or
 * StopCarture. Update moves the fill by 1/duration per second, upward while started and downward
 * otherwise, then clamps it to 0..1 and writes it to the image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArScene
{
    /// <summary>
    /// Fills over duration seconds and fires OnEndFill once per StartCapture when full. It empties
    /// at once when stopped.
    /// </summary>
    public class CaptureProgress : MonoBehaviour
    {
        public Image cartureProgressImage;
        public float duration = 3;

        private float currentFill;
        [NonSerialized]
        public bool isStartProgress;
        public Action OnEndFill;

        bool isActionLanch = false;

        public void StartCapture()
        {
            isStartProgress = true;
            isActionLanch = false;
            currentFill = 0;
        }

        public void StopCarture()
        {
            isStartProgress = false;
            currentFill = 0;
        }

        void Start()
        {
            currentFill = 0;
        }

        void Update()
        {
            // With a duration of 3, the fill moves by about 0.333 per second, so a full capture
            // takes 3 s.
            float fill = 1 / duration;
            currentFill += (isStartProgress) ? fill * Time.deltaTime : -fill * Time.deltaTime;

            // The test comes before clamping, so an overshoot such as 1.01 still counts. The
            // callback may call StopCarture, which resets the fill to 0 before the clamp.
            if(currentFill >= 1)
            {
                // isActionLanch latches after the first firing and is cleared only by
                // StartCapture.
                if(isActionLanch == false)
                {
                    isActionLanch = true;
                    OnEndFill?.Invoke();
                }
            }

            currentFill = Mathf.Clamp01(currentFill);
            cartureProgressImage.fillAmount = currentFill;
        }
    }
}
