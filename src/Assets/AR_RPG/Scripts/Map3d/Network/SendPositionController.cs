/*
 * While isUpdateApi is true, sends the device's GPS coordinates to the server at most once per
 * delayUpdate seconds. The timer advances only when no earlier SendCoord is still pending. A send
 * is attempted only when an API token is set and a location is available, and the reply is
 * ignored.
 */
using System;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Network
{
    public class SendPositionController : MonoBehaviour
    {
        /// <summary>
        /// The delay in seconds, limited to 0.1–20 in the Inspector.
        /// </summary>
        [Range(0.1f, 20f)]
        public float delayUpdate = 2;
        public ApiRequestWWW sendCoordRequestWww;
        /// <summary>
        /// Seconds since the last completed request or the last attempt.
        /// </summary>
        protected float currentTime;

        SendCoord commandSendCoord;

        public bool isUpdateApi { get; set; }

        public void Init()
        {

        }

        /// <summary>
        /// Returns without sending when GPS gives no location. The command is kept in
        /// commandSendCoord so Update can watch its status.
        /// </summary>
        public void OnSendCoord()
        {
            MapCoordinates mapCoordinates;
            mapCoordinates= new MapCoordinates();

            if (!AccessController<PositionGPSController>.instance.GetLocation(ref mapCoordinates))
            {
                return;
            }
            var param = new SendCoord.Params()
            {
                lat = mapCoordinates.latitude,
                lon = mapCoordinates.longitude,
                test = false
            };
            commandSendCoord = new SendCoord(param);
            NetworkController.SendBackToReply<SendCoord.Reply>(commandSendCoord, (reply) =>
            {
            });
        }

        void Update()
        {
            if (isUpdateApi)
            {
                // While a request is in flight the timer is held at zero, so the interval is
                // counted from its completion. For example, with delayUpdate 2 at 60 frames per
                // second, the next send comes about 121 frames after completion, when the time
                // first goes above 2. With an empty token the timer still resets, so the next try
                // waits a full delay.
                if (commandSendCoord == null || commandSendCoord.StatusRequest == CommandApi.Status.Completed)
                {
                    currentTime += Time.deltaTime;
                    if (currentTime > delayUpdate)
                    {
                        currentTime = 0;
                        if (!string.IsNullOrEmpty(GlobalApiValues.token))
                        {
                            OnSendCoord();
                        }
                    }
                }
                else
                {
                    currentTime = 0;
                }
            }

        }
    }
}
