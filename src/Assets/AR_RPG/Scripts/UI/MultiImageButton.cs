/*
 * A Button that tints every Graphic in its children, not only targetGraphic, when its selection
 * state changes. The state picks a color from the button's ColorBlock. The color is scaled by
 * colorMultiplier and cross-faded on each cached Graphic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class MultiImageButton : Button
    {
        private UnityEngine.UI.Graphic[] m_graphics;

        protected Graphic[] Graphics
        {
            get
            {
                if (m_graphics == null)
                {
                    // Collected once on first use, so Graphics added to children later are not
                    // tinted.
                    m_graphics = GetComponentsInChildren<Graphic>();
                }

                return m_graphics;
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {


            Color tintColor = new Color();
            switch (state)
            {
                case SelectionState.Normal:
                    tintColor = colors.normalColor;
                    break;
                case SelectionState.Highlighted:
                    tintColor = colors.highlightedColor;
                    break;
                case SelectionState.Pressed:
                    tintColor = colors.pressedColor;
                    break;
                case SelectionState.Disabled:
                    tintColor = colors.disabledColor;
                    break;
                default:
                    // Any state not listed above tints black.
                    tintColor = Color.black;
                    break;
            }

            // Inactive buttons skip the transition entirely.
            if (gameObject.activeInHierarchy)
            {
                switch (transition)
                {
                    case Transition.ColorTint:
                        // For example, a pressed color of (0.8, 0.8, 0.8, 1) with a multiplier of
                        // 1 stays the same, and a multiplier of 2 doubles every channel.
                        ColorTween(tintColor*colors.colorMultiplier, instant);
                        break;
                    default:
                        // Only ColorTint works; any other transition throws whenever an active
                        // button changes state.
                        throw new System.NotSupportedException();
                }
            }
        }

        void ColorTween(Color targetColor, bool instant)
        {
            // If targetGraphic is unset, no child is tinted, even though the loop does not use it.
            if (targetGraphic == null)
                return;

            foreach (var g in Graphics)
            {
                // Instant changes use a zero duration; the two true arguments ignore time scale
                // and fade alpha too.
                g.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
            }
        }



    }

}
