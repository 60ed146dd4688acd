/*
 * Sends place-capture commands to the server while a wait indicator is shown, and hides the
 * indicator when the reply arrives.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.CapturePlace;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Network;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
    public class ActionToKeeperHandler : MonoBehaviour {
        public NetworkCommands networkCommands;
        public WaitIndicator waitIndicator;
        public ModalShareQuestionWindow modalShareQuestionWindow;
        public ModalSharingWindow sharingWindow;

        private EventGoldChanged goldChange;

        /// <summary>
        /// Attacking names the chosen keeper by objectId; the reply only hides the indicator,
        /// whatever its code.
        /// </summary>
        public void StartAttack(long placeId, PlaceInfo.Keeper keeper) {
            this.waitIndicator.Show();
            this.networkCommands.SendCapturePlace(placeId, keeper.objectId, delegate(Reply reply) {
                this.waitIndicator.Hide();
            });
        }

        /// <summary>
        /// Passing null as the keeper captures the place directly. Reply code 0 plays the capture
        /// sound and opens the sharing window. Code 31 hands the place id to
        /// SelectKeepersMain.LoadSceneByParams. Any other code shows the reply's error and plays
        /// the failure sound.
        /// </summary>
        public void OnCapturePlaceAction(long placeId) {
            this.waitIndicator.Show();
            this.networkCommands.SendCapturePlace(placeId, null, delegate(Reply reply) {
                this.waitIndicator.Hide();
                if (reply.code == 0) {
                    Sound.PlayPointIsCapturedSound();
                    this.sharingWindow.Show();
                } else if (reply.code == 31) {
                    SelectKeepersMain.LoadSceneByParams(placeId);
                } else {
                    this.modalShareQuestionWindow.ShowReplyErrorWindow(reply);
                    Sound.PlayUssuccessfulActionSound();
                }
            });
        }
    }
}
