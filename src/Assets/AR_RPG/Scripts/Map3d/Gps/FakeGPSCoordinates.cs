/*
 * Supplies simulated coordinates to GPSController by installing a callback that returns this
 * component's latitude and longitude. Each fixed step moves them by keyboard axes or on-screen
 * move buttons and lets DebugGpsTrack override them. It then publishes them through OnUpdateCoord,
 * whether or not the fake source is installed.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Gps
{
    public class FakeGPSCoordinates : MonoBehaviour
    {
        public GPSController gpsController;
        public float speedMove = .000001f;
        public double latitude;
        public double longitude;
        public Action<double, double> OnUpdateCoord;

        /// <summary>
        /// When installed, GPSController.GetLocation reports these fields instead of the device
        /// location.
        /// </summary>
        public bool isFakeGPS
        {
            get { return gpsController.OnGetCustomLocation != null; }
            set
            {
                if (value)
                {
                    gpsController.OnGetCustomLocation = OnGetCustomLocation;
                }
                else
                {
                    gpsController.OnGetCustomLocation = null;
                }
            }
        }

        private MapCoordinates OnGetCustomLocation()
        {
            return new MapCoordinates(latitude, longitude);
        }

        private void Awake()
        {
            gpsController.OnGetCustomLocation = OnGetCustomLocation;
            // Awake installs the callback, then this setter keeps or removes it according to
            // GlobalValues.IsDebug.
            isFakeGPS = GlobalValues.IsDebug;
        }

        private void FixedUpdate()
        {
            float moveX = Input.GetAxis("Horizontal");
            float moveY = Input.GetAxis("Vertical");
            // Button flags override the axes; if opposite buttons are both held, up and right win
            // because they are checked last.
            if (MoveButtons.isDown)
            {
                moveY = -1;
            }
            if (MoveButtons.isUp)
            {
                moveY = 1;
            }
            if (MoveButtons.isLeft)
            {
                moveX = -1;
            }
            if (MoveButtons.isRight)
            {
                moveX = 1;
            }

            // One unit of input moves speedMove degrees per fixed step; at 50 steps per second and
            // the default speed, that is 0.00005 degrees a second.
            this.latitude += moveY * speedMove;
            this.longitude += moveX * speedMove;

            if (DebugGpsTrack.latitude != null && DebugGpsTrack.longitude != null)
            {
                this.latitude = DebugGpsTrack.latitude.Value;
                this.longitude = DebugGpsTrack.longitude.Value;
            }

            if (OnUpdateCoord != null)
            {
                OnUpdateCoord(latitude, longitude);
            }
        }
    }
}
