/*
 * Keeps a marker attached to the scrolled content and drives its animation while the content is
 * pulled down. On each scroll change the marker is placed offset px from the content's y. When the
 * content's y is below zero, the pull distance is scaled against offsetTrigerUpdate into a clamped
 * 0 to 1 value for animationMarker.
 */
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Trade
{
    //================================================================================
    public class TradeScrollerPullToRefresList : UIBehaviour
    {
        public RectTransform markerRect;
        public RectTransform contentRect;
       
        public ScrollRect scrolleRect;
        public AnimationToTime animationMarker;

        /// <summary>
        /// Added to the content's y to get the marker's y.
        /// </summary>
        public float offset; // px
        /// <summary>
        /// The pull distance, in px, at which the animation value reaches 1.
        /// </summary>
        public float offsetTrigerUpdate; // px
        //================================================================================
        protected override void Awake()
        {
            scrolleRect.onValueChanged.AddListener(OnScrollerValueChange);
            base.Awake();
        }
        //================================================================================
        private void OnScrollerValueChange(Vector2 value)
        {
            float yContent = contentRect.anchoredPosition.y;
            float yMarker = yContent + offset;

            if (offsetTrigerUpdate < yContent)
            {
            }

            if (yContent < 0)
            {
                // For example, with offsetTrigerUpdate 100, y of -50 gives 0.5 and y of -150 is
                // clamped to 1.
                float t = Mathf.Clamp01(yContent / -offsetTrigerUpdate);

                animationMarker.ChangeValue(t);
                Debug.Log(t);
            }

            // x is fixed at 0, so the marker follows the content only vertically.
            markerRect.anchoredPosition = new Vector2(0.0f, yMarker);
        }
        //================================================================================
    }
    //================================================================================
}
