/*
 * Runs a group of child toggle buttons as tabs keyed by a value type T. Awake wires each button's
 * press to OnPressButtonFilter. A press records the current type and updates every button at once.
 * OnFilterByType is raised only at the end of the frame.
 */
using System.Collections;
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI.ScrollItems
{
    public class ToggleSwitcherBase<T> : MonoBehaviour
    where T : struct, IConvertible
    {


        public Action<T> OnFilterByType;

        public ButtonToggleSwitchBase<T>[] buttons;

        public T currentType;

        protected virtual void Awake()
        {
            // Assigning with "=" replaces any handler the buttons already had.
            buttons = GetComponentsInChildren<ButtonToggleSwitchBase<T>>();

            foreach (var button in buttons)
            {
                button.OnPressButton = OnPressButtonFilter;
            }
        }

        protected virtual void OnPressButtonFilter(T itemType)
        {
            SetCurrentFilter(itemType);
            // The filter event waits for WaitForEndOfFrame, so listeners run after this frame has
            // rendered.
            StartCoroutine(OnSwitch(itemType));
        }

        IEnumerator OnSwitch(T itemType)
        {
            yield return new WaitForEndOfFrame();

            if (OnFilterByType != null)
            {
                OnFilterByType(itemType);
            }
        }

        public void SetCurrentFilter(T current)
        {
            currentType = current;

            if (buttons != null)
            {
                foreach (var button in buttons)
                {
                    // The button that matches the selection gets SetOff, and every other button
                    // gets SetOn.
                    if (button.itemType.Equals(current))
                    {
                        button.SetOff();
                    }
                    else
                    {
                        button.SetOn();
                    }
                }
            }
        }

        /// <summary>
        /// Turns every button off, including the current one; currentType stays unchanged.
        /// </summary>
        public void DisableAllTabs()
        {
            foreach (var button in buttons)
            {
                button.SetOff();
            }
        }

        public T CurrentType()
        {
            return currentType;
        }
    }


}
