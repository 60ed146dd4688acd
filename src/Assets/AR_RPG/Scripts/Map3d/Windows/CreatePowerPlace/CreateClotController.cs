/*
 * Builds the window for founding a new storage object. Show checks that the player and the
 * creation rules are loaded, then lists each foundation requirement with the amount the player
 * holds. The create button appears only when the inventory covers every requirement; otherwise a
 * hint replaces it. Pressing the button computes a geo position from the player marker, using the
 * isArCreate mode remembered by Show, and sends the create request. On success a sound plays and a
 * message window opens after a delay.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using static ServerTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace
{
    /// <summary>
    /// Контроллер для окна создания хранилища
    /// </summary>
    public class CreateClotController : MonoBehaviour
    {
        public CreateClotScroller clotScroller;
        public NetworkCommands networkCommands;
        public ModalQuestionWindow infoWindow;
        public WindowCreatePowerPlace windowRoot;
        public PlayerCharacterMarker playerCharacterMarker;

        /// <summary>
        /// Seconds to wait after a successful creation before the confirmation message opens.
        /// </summary>
        public float delayShowWindowSuccesCreate = 5f;
        public LString stringClotCreateL;

        public Transform buttonCreate;
        public Transform textYouNeadThings;

        /// <summary>
        /// Mode chosen in Show and passed to the position calculation when the button is pressed.
        /// </summary>
        private bool isArCreate;

        public void Show(bool isArCreate = true)
        {
            this.isArCreate = isArCreate;
            gameObject.SetActive(true);
            var currentCharInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (currentCharInfo == null)
                throw new NullReferenceException("GlobalGameInfo.currentPlayerCharacterInfo");

            PlaceCreationInfo placeCreationInfo = GameResources.placeCreationInfo;
            if (placeCreationInfo == null)
                throw new NullReferenceException("GameResources.placeCreationInfo");

            CreateItems(placeCreationInfo, currentCharInfo);
        }

        /// <summary>
        /// Создание предметов для отображения
        /// </summary>
        private void CreateItems(
            PlaceCreationInfo placeCreationInfo,
            CharInfo currentCharInfo)
        {
            List<DataCreateCloc> items = new List<DataCreateCloc>(placeCreationInfo.foundation.Length);
            // Starts true, so an empty foundation list leaves the button enabled; a single
            // shortfall disables it.
            var canCreate = true;
            foreach (var dataItemFoundation in placeCreationInfo.foundation)
            {
                DataCreateCloc newItem = new DataCreateCloc()
                {
                    countNead = dataItemFoundation.count,
                    currentInInventory = 0,
                    itemId = dataItemFoundation.itemId
                };
                var thingInInventoryItem = currentCharInfo.inventory.items.FirstOrDefault(x => x.itemId == dataItemFoundation.itemId);
                if (thingInInventoryItem != null)
                    newItem.currentInInventory = thingInInventoryItem.count;
                items.Add(newItem);

                // Needing 5 of an item while holding 3 fails this check; holding 5 or more passes.
                if (newItem.countNead > newItem.currentInInventory)
                    canCreate = false;
            }
            ShowOrHideButtonCreate(canCreate);
            clotScroller.SetInfo(items.ToArray());
        }

        private void ShowOrHideButtonCreate(bool isCreateButtonEnable)
        {
            // Exactly one of the button and the hint is active at a time.
            buttonCreate.gameObject.SetActive(isCreateButtonEnable);
            textYouNeadThings.gameObject.SetActive(!isCreateButtonEnable);
        }

        public void OnPressButtonCreate()
        {
            GeoPosition geoPosition = playerCharacterMarker.CalcMapCoordinatesPowerPoint(isArCreate);

            networkCommands.SendCreatePlace(geoPosition, (CreatePlace.Reply reply) =>
            {
                // The window closes on any reply; only code 0 counts as success.
                windowRoot.Hide();
                if (reply.code == 0)
                {
                    Sound.PlaySuccessfulActionSound();
                    // The message opens after delayShowWindowSuccesCreate seconds and closes
                    // itself when dismissed.
                    IndependentTimer.StartDelay(delayShowWindowSuccesCreate, (timer) =>
                    {
                        infoWindow.ShowMessageWindow(stringClotCreateL, () => { infoWindow.Hide(); });
                    });
                }
            });
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
