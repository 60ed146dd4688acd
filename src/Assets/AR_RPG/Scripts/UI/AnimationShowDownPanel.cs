/*
 * Switches a panel between two states with a timed animation and flips an arrow to match. Start
 * sets the animation value to 1 and marks the panel as half size. Each press animates over
 * duaration seconds, passing the current state to the helper. It then flips IsHalfSize and reports
 * the new value through OnChangeStatus.
 */
using System;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI
{
    public class AnimationShowDownPanel : MonoBehaviour
    {
        public AnimationToTime animationToTime;
        public RectTransform arrowRect;
        
        public float duaration=0.4f;

        private bool isPlayNow;

        private bool _IsHalfSize;
        public Action<bool> OnChangeStatus;

        public bool IsHalfSize
        {
            get { return _IsHalfSize;}
            set
            {
                _IsHalfSize = value;
                // The arrow's y scale is -1 when half size and 1 otherwise, which mirrors it
                // vertically.
                var arrowNewScaleY = value ? -1 : 1;
                arrowRect.transform.localScale = new Vector3(arrowRect.transform.localScale.x, arrowNewScaleY, arrowRect.transform.localScale.z);
            }
        }

        private void Start()
        {
            animationToTime.ChangeValue(1);
            IsHalfSize = true;
        }

        private void OnEnable()
        {
        }

        public void OnPressButtonSwitchGUI()
        {
            // Presses are ignored while an animation runs, until its completion callback clears
            // isPlayNow.
            if (isPlayNow)
            {
                return;
            }
            isPlayNow = true;
            
            StartCoroutine(
                CoroutinesHalpers.ChageFloatToTime2(this, duaration, IsHalfSize, f => { animationToTime.ChangeValue(f); }
                    , () =>
                { isPlayNow = false; }));
            
            IsHalfSize = !IsHalfSize;
            if (OnChangeStatus != null)
                OnChangeStatus(IsHalfSize);
        }
    }
}
