/*
 * Groups the GPS-related popups and a wait indicator behind one isShow flag. ShowWindow is a
 * coroutine that opens a modal, clears the flag from the modal's close event and polls every 0.1
 * s, so a caller that yields it resumes only after the modal closes. HideAll and ShowWaitIndicator
 * write the same flag, so HideAll also ends a pending ShowWindow wait.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using System.Collections;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class GPSDisableWindow : MonoBehaviour
    {
        public WaitIndicator waitIndicator;
        public ModalWindowBase windowNeedEnableGps;
        public ModalWindowBase windowWaitFindSatellite;
        public ModalWindowBase windowServiceAndroid;
        public ModalWindowBase windowServiceIos;

        public bool isShow { get; private set; }

        public IEnumerator ShowWindow(ModalWindowBase window)
        {
            isShow = true;
            window.Show();
            // Assigning the close handler replaces any handler the window had; besides HideAll, it
            // is the only thing that clears the flag during the wait.
            window.OnCloseEvent = () => { isShow = false; };
            while (isShow)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// The satellite-search window is shown and hidden directly and does not touch isShow.
        /// </summary>
        public void ShowWindowWaitFindSatellite()
        {
            windowWaitFindSatellite.Show();
        }

        public void HideWindowWaitFindSatellite()
        {
            windowWaitFindSatellite.Hide();
        }

        public IEnumerator ShowWindowYourNeedEnableSystemGPS()
        {
            yield return ShowWindow(windowNeedEnableGps);
        }

        public IEnumerator ShowWindowErrorInitGPS()
        {
            yield return ShowWindow(windowServiceAndroid);
        }

        private void Awake()
        {
            // Starts with the indicator hidden and the flag cleared.
            HideAll();
        }

        public void HideAll()
        {
            waitIndicator.Hide();
            isShow = false;
        }

        public void ShowWaitIndicator()
        {
            waitIndicator.Show();
            isShow = true;
        }

    }
}
