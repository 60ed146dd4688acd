/*
 * Wraps Unity's location service for the map: starting it, prompting the user through
 * GPSDisableWindow when it is off or fails, and reading coordinates. GetLocation prefers an
 * installed OnGetCustomLocation callback, then live data from a running service. SecondStartGps
 * starts an endless loop that reruns StartGPS about once a second, so the windows reappear while
 * the service stays disabled or stopped. FirstStartGps only issues the start request without
 * waiting.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Gps
{
    public class GPSController : MonoBehaviour
    {
        public GPSDisableWindow gpsDisableWindow;
        [Header("Debug")]
        public bool isUserServiceEnableDebug = true;
        public bool isInitTimeoutDebug = true;
        private int desiredAccuracyInMeters = 1;

        /// <summary>
        /// When set, GetLocation returns this callback's result and ignores the device.
        /// </summary>
        public Func<MapCoordinates> OnGetCustomLocation;

        public void Init()
        {
            gpsDisableWindow.HideAll();
        }

        public void FirstStartGps()
        {
            Input.location.Start(desiredAccuracyInMeters);
        }

        public void SecondStartGps()
        {
            StartCoroutine(GPSUpdater());
        }

        public bool GetLocation(ref MapCoordinates position)
        {
            return GetLocation(ref position.latitude, ref position.longitude);
        }

        /// <summary>
        /// Returns false and leaves both values unchanged when there is no callback and the service
        /// is disabled or not running.
        /// </summary>
        public bool GetLocation(ref double latitude, ref double longitude)
        {
            if (OnGetCustomLocation != null)
            {
                var pos = OnGetCustomLocation();
                latitude = pos.latitude;
                longitude = pos.longitude;
                return true;
            }

            if (IsUserServiceEnable() && IsWorkNow())
            {
                latitude = Input.location.lastData.latitude;
                longitude = Input.location.lastData.longitude;
                return true;
            }

            return false;
        }

        public bool IsUserServiceEnable()
        {
            return Input.location.isEnabledByUser;
        }

        public bool IsWorkNow()
        {
            return Input.location.status == LocationServiceStatus.Running;
        }

        /// <summary>
        /// Does nothing when the service is enabled and running. Otherwise it waits on the enable
        /// prompt, or tries to start the service behind a waiting window and shows an error window
        /// if that fails.
        /// </summary>
        public IEnumerator StartGPS()
        {
            if (!IsUserServiceEnable())
            {
                Debug.Log("IsUserServiceEnable");
                yield return gpsDisableWindow.ShowWindowYourNeedEnableSystemGPS();
            }
            else if (!IsWorkNow())
            {
                Debug.Log("!Running");
                gpsDisableWindow.ShowWindowWaitFindSatellite();
                bool isOk = false;
                yield return StartGpsLocation((isGPSRun) => isOk = isGPSRun);
                // Keeps the waiting window up one more second after the start attempt ends.
                yield return new WaitForSeconds(1);
                gpsDisableWindow.HideWindowWaitFindSatellite();
                if (!isOk)
                {
                    yield return gpsDisableWindow.ShowWindowErrorInitGPS();
                }
            }
        }

        private IEnumerator StartGpsLocation(Action<bool> OnIsGPSRun)
        {
            // Yields one frame before starting the service.
            yield return null;
            UnityAnalytics.SendStringEvent("start_gps");
            Input.location.Start(desiredAccuracyInMeters);
            // Polls once per second, for at most 60 seconds, while the service is still
            // initializing; a count that reaches zero is treated as a timeout.
            int maxWait = 60;
            while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
            {
                yield return new WaitForSeconds(1);
                maxWait--;
            }

            if (maxWait < 1)
            {
                Debug.LogError("GPS timeout");
                UnityAnalytics.SendStringEvent("gps_timeout");
                OnIsGPSRun(false);
                yield break;
            }

            if (Input.location.status == LocationServiceStatus.Failed ||
                Input.location.status == LocationServiceStatus.Stopped)
            {
                Debug.LogError("GPS not run.");
                UnityAnalytics.SendStringEvent("gps_not_run");
                OnIsGPSRun(false);
                yield break;
            }

            OnIsGPSRun(true);
        }

        /// <summary>
        /// Each call to SecondStartGps starts another copy of this loop.
        /// </summary>
        private IEnumerator GPSUpdater()
        {
            while (true)
            {
                yield return StartGPS();
                yield return new WaitForSeconds(1);
            }
        }
    }
}
