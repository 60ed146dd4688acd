/*
 * Drives the tutorial overlay, which has a set of background panels, a hole that follows a chosen
 * UI element, a view hole sized to a target, and a modal info window. ShowInfoWindow shades the
 * background and shows the window with the given text. It wires the window's center button to hide
 * the window and this overlay before running the caller's callback. Show and Hide turn this whole
 * object on and off.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class TutorialGameInterface : MonoBehaviour
    {
        public enum TypeBackground
        {
            Shaded,
            NoShaded,
            Holey,
            HoleyWorkshop,
            HoleyInventory,
            HoleyPowerPlace
        }

        public Transform backgroundNoShaded;
        public Transform backgroundShaded;
        public Transform backgroundHoley;
        public Transform backgroundHoleyWorkshop;
        public Transform backgroundHoleyInventory;
        public Transform backgroundHoleyFindPowerPlace;
        public TutorialHoleyToElement tutorialHoleyToElement;
        public ModaInfoTextLearningWindow modaInfoTextLearningWindow;
        public ViewHole viewHole;

        /// <summary>
        /// All backgrounds and the select hole are turned off first, so at most one background
        /// panel is active after the call. The default branch leaves all of them off.
        /// </summary>
        public void SetBackground(TypeBackground typeBackground)
        {
            HideAllBackgrounds();
            switch (typeBackground)
            {
                case TypeBackground.Shaded:
                    backgroundShaded.gameObject.SetActive(true);
                    break;

                case TypeBackground.NoShaded:
                    backgroundNoShaded.gameObject.SetActive(true);
                    break;

                case TypeBackground.Holey:
                    backgroundHoley.gameObject.SetActive(true);
                    break;

                case TypeBackground.HoleyWorkshop:
                    backgroundHoleyWorkshop.gameObject.SetActive(true);
                    break;

                case TypeBackground.HoleyInventory:
                    backgroundHoleyInventory.gameObject.SetActive(true);
                    break;

                case TypeBackground.HoleyPowerPlace:
                    backgroundHoleyFindPowerPlace.gameObject.SetActive(true);
                    break;

                default:
                    break;
            }
        }

        private void HideAllBackgrounds()
        {
            backgroundNoShaded.gameObject.SetActive(false);
            backgroundShaded.gameObject.SetActive(false);
            backgroundHoley.gameObject.SetActive(false);
            backgroundHoleyWorkshop.gameObject.SetActive(false);
            backgroundHoleyInventory.gameObject.SetActive(false);
            backgroundHoleyFindPowerPlace.gameObject.SetActive(false);
            HideSelectShadowHole();
        }

        /// <summary>
        /// HideAllBackgrounds deactivates the select hole, and SelectRectTransform reactivates it
        /// afterwards, so this order leaves the hole visible with no background panel shown.
        /// </summary>
        public void SetSelectShadowHole(RectTransform rect, Canvas canvas)
        {
            HideAllBackgrounds();
            Show();
            tutorialHoleyToElement.SelectRectTransform(rect, canvas);
        }

        /// <summary>
        /// Retargets the hole without changing backgrounds or the overlay's visibility.
        /// </summary>
        public void UpdateSelectHole(RectTransform rect, Canvas canvas)
        {
            tutorialHoleyToElement.SelectRectTransform(rect, canvas);
        }

        public void HideSelectShadowHole()
        {
            tutorialHoleyToElement.Hide();
        }

        public void SetCustomCamereAndCanvas(Camera cam, Canvas canvas)
        {
            viewHole.SetInfo(cam, canvas);
        }

        public void ShowInfoWindow(string text, string textButton, ModaInfoTextLearningWindow.WindowAnchorPosition position
            , ModaInfoTextLearningWindow.MentorPosition mentorPosition, Action OnPressButton)
        {
            // The window is hidden first and then shown again with the new text and button label.
            modaInfoTextLearningWindow.modalTraiingWindow.Hide();
            Show();
            SetBackground(TypeBackground.Shaded);
            modaInfoTextLearningWindow.mentorPosition = mentorPosition;
            var modal = modaInfoTextLearningWindow.modalTraiingWindow;
            modal.Show(text);
            modal.SetTextButtons(textButton);
            // OnPressCenter is assigned rather than added, so it replaces any earlier handler.
            // OnPressButton is invoked without a null check, so callers must pass an action.
            modal.OnPressCenter = () => { modal.Hide(); Hide(); OnPressButton(); };

            modaInfoTextLearningWindow.UpdateAnchorPosition(position, mentorPosition);
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The view hole measures the target with the camera and canvas last passed to
        /// SetCustomCamereAndCanvas.
        /// </summary>
        public void SelectViewHoleRectTransform(RectTransform rectTransform)
        {
            Show();
            viewHole.Show();
            viewHole.SelectRectTransform(rectTransform);
        }

        public void HideViewHole()
        {
            viewHole.Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void HideAllButtons()
        {
            modaInfoTextLearningWindow.modalTraiingWindow.HideAllButtons();
        }
    }
}
