/*
 * Generic button that reports its itemType through OnPressButton when clicked. T must be a value
 * type implementing IConvertible, such as an enum. SetOn and SetOff switch whether the button is
 * interactable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class ButtonToggleSwitchBase<T> : MonoBehaviour where T : struct, IConvertible
    {
        public Action<T> OnPressButton;
        public T itemType;
        public Button button;

        private void Awake()
        {
            button.onClick.AddListener(() => { OnButtonPress(); });
        }

        public void OnButtonPress()
        {
            if (OnPressButton != null)
                OnPressButton(itemType);
        }

        public void SetOn()
        {
            button.interactable = true;
        }

        public void SetOff()
        {
            button.interactable = false;
        }

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
