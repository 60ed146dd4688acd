/*
 * Exposes the window's visibility as isShow, the active state of its GameObject, and forwards the
 * close button to OnClose if one is set.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class WindowIosDontEnterGC : MonoBehaviour
    {
        public System.Action OnClose;

        public bool isShow
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public void OnPressButtonClose()
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }
    }
}
