/*
 * Turns the player's action on a map marker into the matching server request or scene.
 * OnCaptureMarkerAction is the entry point: stash markers get a clean-out request, and every other
 * marker type goes through the place info cached in GlobalGameInfo. That info chooses between
 * adding things to a founded but not commissioned place, opening the keeper selection scene, or
 * sending a capture request. Server replies come back in callbacks that show results through
 * windowSuccessActionObject and play sounds. Reply code 31 is handled apart from other errors in
 * both requests.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using UnityEngine;
using Assets.NetworkApi.Scripts;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using UnityEngine.UI;
using Newtonsoft.Json;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class ActionToObjectHandler : MonoBehaviour
    {
        public Assets.AR_RPG.Scripts.Network.NetworkCommands networkMapHandler;
        
        public WindowSuccessActionObject windowSuccessActionObject;
        public WindowCreatePowerPlace windowCreatePowerPlace;
        
        public void OnCaptureMarkerAction(GameMarkerBase mapMarkerBase)
        {
            if (mapMarkerBase.typeObject == GameMarkerBase.Type.Stash)
            {
                networkMapHandler.SendCleanOut(mapMarkerBase.objectId, (CleanOut.Reply reply) => {
                    // error alone decides success or failure. code is read only in the failure
                    // branch, where 31 shows the Other/have_captured_this_place text instead of
                    // the generic reply error window.
                    if (reply.error != 0)
                    {
                        if (reply.code == 31)
                        {
                            windowSuccessActionObject.ShowWindowMessage(Localization.Localization.GetOtherString(OtherStrings.have_captured_this_place), null);
                        }
                        else
                        {
                            windowSuccessActionObject.ShowReplyErrorWindow(reply, null);
                        }
                    }
                    else
                    {
                        // Сообщение о том, что тайник найден
                        Sound.PlayPointIsCapturedSound();
                        windowSuccessActionObject.ShowCacheSuccess(reply, null);
                    }
                });
            }
            else
            {
                OnCapturePlaceAction(mapMarkerBase);
            }
        }
        
        private void OnCapturePlaceAction(GameMarkerBase mapMarkerBase)
        {
            var placeInfo = GlobalGameInfo.GetPlaceInfoById(mapMarkerBase.objectId);
            if (placeInfo != null)
            {
                // A foundation date that is set while the commissioning date is still -1 leads to
                // adding things instead of capturing. This test comes before the keepers test, so
                // such a place is never captured from here.
                if (placeInfo.foundationDate != -1 && placeInfo.commissioningDate == -1)
                {
                    OnAddThingsToClotPlace(mapMarkerBase);
                }
                else if (placeInfo.keepers != null && placeInfo.keepers.Length > 0)
                {
                    // A guarded place is captured only once the current character info is loaded;
                    // otherwise the action is dropped without any message.
                    if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                    {
                        CapturePlace(placeInfo);
                    }
                }
                else
                {
                    CapturePlace(placeInfo);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Dont find place info in dict - " + mapMarkerBase.objectId);
            }
        }
        
        /// <summary>
        /// Expects GlobalGameInfo.currentPlayerCharacterInfo to be set, since its stats are read
        /// first. A character whose is_dead stat is true gets no request and no message.
        /// </summary>
        private void CapturePlace(PlaceInfo placeInfo)
        {
            var currentPlayer = GlobalGameInfo.currentPlayerCharacterInfo;
            bool? isDead = currentPlayer.stats.GetBool("is_dead");
            if (isDead.HasValue && isDead.Value)
            {
                return;
            }
            
            // No request is sent when no keeper shares the player's fraction or the player is
            // already a keeper; the keeper selection scene opens instead. A place with no keepers,
            // or one held by the player's own fraction that the player has not joined, gets a
            // capture request.
            if (placeInfo.keepers != null && placeInfo.keepers.Length > 0)
            {
#pragma warning disable CS0618
                var fractionPlayer = currentPlayer.stats.GetEnum<GameEnums.Fraction>("fraction");
#pragma warning restore CS0618
                
                var haveInSameFraction = Array.Exists(placeInfo.keepers, x =>
                {
#pragma warning disable CS0618
                    return x.fraction == fractionPlayer;
#pragma warning restore CS0618
                });
                
                var playerExist = Array.Exists(placeInfo.keepers, x => x.objectId == currentPlayer.objectId);
                if (!haveInSameFraction || playerExist)
                {
                    SelectKeepers.SelectKeepersMain.LoadSceneByParams(placeInfo.objectId);
                    return;
                }
            }

            // Code 0 counts as captured. Code 31 opens the keeper selection scene for this place,
            // as the keeper branch above does. Any other code shows the reply error and plays the
            // failure sound.
            networkMapHandler.SendCapturePlace(placeInfo.objectId, null, (Assets.NetworkApi.Scripts.Api.Commands.Game.CapturePlace.Reply reply) => {
                if (reply.code == 0)
                {
                    UnityAnalytics.SendStringEvent("player_captured_power_place");
                    Sound.PlayPointIsCapturedSound();
                }
                else if (reply.code == 31)
                {
                    SelectKeepers.SelectKeepersMain.LoadSceneByParams(placeInfo.objectId);
                }
                else
                {
                    windowSuccessActionObject.ShowReplyErrorWindow(reply, null);
                    Sound.PlayUssuccessfulActionSound();
                }
            });
        }
        
        /// <summary>
        /// Opens the keeper selection scene for the place id directly, with none of the checks
        /// CapturePlace makes.
        /// </summary>
        public void OnComeInPowerPlace(long objectId)
        {
            SelectKeepers.SelectKeepersMain.LoadSceneByParams(objectId);
        }

        private void OnAddThingsToClotPlace(GameMarkerBase mapMarkerBase)
        {
            UnityAnalytics.SendStringEvent("player_add_things_to_clot");
            windowCreatePowerPlace.OnStartAddThingsToClot(mapMarkerBase.objectId);
        }
    }
}
