/*
 * Sends a CleanOut command for an object id and shows a wait indicator until the reply arrives.
 * Any network error reported while the component is enabled also hides the indicator.
 */
using System;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Network
{
    public class NetworkMapHandler : MonoBehaviour
    {
        public WaitIndicator waitIndicator;
        /// <summary>
        /// The indicator is hidden before OnReply runs. OnReply may be null.
        /// </summary>
        public void SendCleanOut(long objectId, Action<CleanOut.Reply> OnReply)
        {
            waitIndicator.Show();
            var cleanOut = new CleanOut(new CleanOut.Params() {objectId = objectId});

            NetworkController.SendBackToReply<CleanOut.Reply>(cleanOut, reply =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }

            });
        }


        void OnEnable()
        {
            NetworkController.OnErrorNetwork += NetworkControllerOnOnErrorNetwork;
        }

        void OnDisable()
        {
            NetworkController.OnErrorNetwork -= NetworkControllerOnOnErrorNetwork;
        }

        /// <summary>
        /// Hides the indicator on any network error, so it does not stay on screen when a request
        /// fails.
        /// </summary>
        void NetworkControllerOnOnErrorNetwork(string s)
        {
            waitIndicator.Hide();
        }
        
    }
}
