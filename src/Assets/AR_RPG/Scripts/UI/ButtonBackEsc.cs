/*
 * Invokes the inspector-configurable OnPressEsc event when Escape, the Android back key, is
 * pressed, unless the tutorial is active.
 */
using System;
using Assets.AR_RPG.Scripts.Tutorial;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.AR_RPG.Scripts.UI
{
    public class ButtonBackEsc : MonoBehaviour
    {
        [Serializable]
        public class EventPressEsc : UnityEvent
        {
        }

        public EventPressEsc OnPressEsc;

        private void Update()
        {
            if (!GlobalValues.isTutorialActive && Input.GetKeyDown(KeyCode.Escape))
            {
                if (OnPressEsc != null)
                    OnPressEsc.Invoke();
            }
        }
    }
}
