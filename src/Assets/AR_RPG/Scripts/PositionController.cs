/*
 * Wraps the GPS controller and the position sender behind one shared instance. Init must run
 * first: it sets the instance and initializes both parts. After that, location reads go to the GPS
 * controller, and sending is switched on or off by toggling the sender's isUpdateApi flag.
 */
using System;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Gps;
using Assets.AR_RPG.Scripts.Map3d.Network;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.AR_RPG.Scripts
{
    /// <summary>
    /// Serializable so Unity can show and store a position together with its angle as one field.
    /// </summary>
    [Serializable]
    public class PositionCharacter
    {
        public Vector3 position;
        public float angle;
    }

    public class PositionGPSController : AccessController<PositionGPSController>
    {
        public FakeGPSCoordinates fakeGpsCoordinates;
        public GPSController gpsConroller;

        [SerializeField] private SendPositionController sendPositionController;

        public void FirstStartGps()
        {
            gpsConroller.FirstStartGps();
        }

        public void SecondStartGps()
        {
            gpsConroller.SecondStartGps();
        }

        public void StartSendPosition()
        {
            sendPositionController.isUpdateApi = true;
        }

        public void StoptSendPosition()
        {
            sendPositionController.isUpdateApi = false;
        }

        /// <summary>
        /// Passes the coordinates' fields by ref so the GPS controller writes straight into them;
        /// the result is the success flag it returns.
        /// </summary>
        public bool GetLocation(ref MapCoordinates position)
        {
            return GetLocation(ref position.latitude, ref position.longitude);
        }

        public bool GetLocation(ref double latitude, ref double longitude)
        {
            return gpsConroller.GetLocation(ref latitude, ref longitude);
        }

        /// <summary>
        /// The shared instance is set before the two components are initialized.
        /// </summary>
        public void Init()
        {
            instance = this;
            gpsConroller.Init();
            sendPositionController.Init();
        }
    }
}
