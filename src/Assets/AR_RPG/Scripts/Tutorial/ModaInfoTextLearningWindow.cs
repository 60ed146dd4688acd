/*
 * Positions the tutorial dialog. mentorPosition selects the left or right ModalTraiingWindow, and
 * windowAnchorPosition places that window at the top, middle or bottom of its parent.
 * UpdateAnchorPosition is the entry point: it stores both values and then applies them to the
 * selected window's RectTransform.
 */
using System.Collections;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class ModaInfoTextLearningWindow : MonoBehaviour
    {
        public ModalTraiingWindow modalTraiingWindowLeft;
        public ModalTraiingWindow modalTraiingWindowRight;

        public MentorPosition mentorPosition;
        public WindowAnchorPosition windowAnchorPosition;

        /// <summary>
        /// Сейчас выбранное диалоговое окно.
        /// </summary>
        public ModalTraiingWindow modalTraiingWindow
        {
            get
            {
                switch (mentorPosition)
                {
                    case MentorPosition.Left:
                        return modalTraiingWindowLeft;
                    case MentorPosition.Right:
                        return modalTraiingWindowRight;
                }

                // Any value outside Left and Right falls back to the left window.
                return modalTraiingWindowLeft;
            }
        }

        private void UpdateAnchorWindowPosition()
        {
            var rectTransform = modalTraiingWindow.GetComponent<RectTransform>();
            // Anchor min and max are equal, so the window keeps its own size instead of
            // stretching. The matching pivot means that for Top, the point 80% up the window sits
            // 80% up the parent, and likewise at 50% and 20% for Center and Bottom.
            switch (windowAnchorPosition)
            {
                case WindowAnchorPosition.Top:
                    rectTransform.anchorMin = new Vector2(0.5f, 0.8f);
                    rectTransform.anchorMax = new Vector2(0.5f, 0.8f);
                    rectTransform.pivot = new Vector2(0.5f, 0.8f);
                    break;
                case WindowAnchorPosition.Center:
                    rectTransform.pivot = new Vector2(0.5f, 0.5f);
                    rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                    rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                    break;
                case WindowAnchorPosition.Bottom:
                    rectTransform.pivot = new Vector2(0.5f, 0.2f);
                    rectTransform.anchorMin = new Vector2(0.5f, 0.2f);
                    rectTransform.anchorMax = new Vector2(0.5f, 0.2f);
                    break;
            }
        }

        private void Awake()
        {
        }

        private IEnumerator Updater()
        {
            var d = string.Empty;

            while (true)
            {
                yield return new WaitForSeconds(0.03f);
                d += " Text";

            }
        }

        /// <summary>
        /// Chooses which of the two dialog windows modalTraiingWindow returns.
        /// </summary>
        public enum MentorPosition
        {
            Left,
            Right
        }

        public enum WindowAnchorPosition
        {
            Top,
            Center,
            Bottom
        }

        public void UpdateAnchorPosition(WindowAnchorPosition position, MentorPosition mentorPosition)
        {
            // Both fields must be set before the call below, which reads them through
            // modalTraiingWindow. Only the newly selected window is moved; the other keeps its old
            // anchors.
            this.windowAnchorPosition = position;
            this.mentorPosition = mentorPosition;
            UpdateAnchorWindowPosition();
        }
    }
}
