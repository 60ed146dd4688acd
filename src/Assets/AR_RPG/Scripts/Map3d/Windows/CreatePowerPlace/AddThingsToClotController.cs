/*
 * Shows the items still needed to commission a placed storage object and sends the amounts the
 * player picks to the server. Show stores the object id, then builds one row per commissioning
 * requirement from the place's delivered materials and the player's inventory. While the object is
 * active, Update throttles CustomUpdate. CustomUpdate looks up the map marker for the same id,
 * switches between the send button and the too-far label, and prints the distance in metres.
 * OnSendAddThings reads the counters chosen in the scroller rows and sends only non-zero amounts
 * for that id.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace
{
    /// <summary>
    /// Контроллер для работы с добавлением предметов для создания хранилища
    /// </summary>
    public class AddThingsToClotController : MonoBehaviour
    {
        public Transform buttonRoot;
        public Transform labelIsFar;
        public Text textDistance;

        public AddThingsToClocScroller scroller;
        public NetworkCommands networkCommands;

        public WindowCreatePowerPlace windowRoot;
        public MapMarkers mapMarkers;

        /// <summary>
        /// Seconds between distance checks, so CustomUpdate runs at most once per interval rather
        /// than every frame.
        /// </summary>
        public float timeUpdate = 0.3f;
        /// <summary>
        /// Starts at float.MaxValue, so the first Update after Show runs CustomUpdate at once
        /// instead of waiting a full interval.
        /// </summary>
        private float currentTime = float.MaxValue;

        /// <summary>
        /// Id passed to Show; the marker lookup and the send request both use it.
        /// </summary>
        private long clotObjectId;

        public void Show(long clotObjectId)
        {
            // Reset here so the distance check runs on the first frame, even if the window was
            // last hidden with currentTime at float.MinValue.
            currentTime = float.MaxValue;
            this.clotObjectId = clotObjectId;
            gameObject.SetActive(true);
            var currentCharInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            PlaceCreationInfo placeCreationInfo = GameResources.placeCreationInfo;
            var placeInfo = GlobalGameInfo.GetPlaceInfoById(clotObjectId);

            // If any of the three sources is missing, Show stops with an exception before any rows
            // are built.
            if (currentCharInfo == null)
                throw new NullReferenceException("GlobalGameInfo.currentPlayerCharacterInfo");
            if (placeCreationInfo == null)
                throw new NullReferenceException("GameResources.placeCreationInfo");
            if (placeInfo == null)
                throw new NullReferenceException("GlobalGameInfo.GetPlaceInfoById - " + clotObjectId);

            CreateItems(placeCreationInfo, currentCharInfo, placeInfo);
        }

        /// <summary>
        /// Создание предметов для отображения
        /// </summary>
        /// <param name="placeCreationInfo">Данные по местам</param>
        /// <param name="currentCharInfo">Текущие данные игрока</param>
        /// <param name="placeInfo">Данные по месту на сервере</param>
        private void CreateItems(
            PlaceCreationInfo placeCreationInfo,
            CharInfo currentCharInfo,
            PlaceInfo placeInfo)
        {
            List<DataCreateCloc> items = new List<DataCreateCloc>(placeCreationInfo.commissioning.Length);
            foreach (var dataItemCommisioning in placeCreationInfo.commissioning)
            {
                // The remaining need is the requirement minus what the place already holds: 10
                // required with 4 delivered gives 6. With no material entry for the item, the full
                // count is kept.
                int countNead = dataItemCommisioning.count;
                var materialInPlace = placeInfo.materials.FirstOrDefault(x => x.itemId == dataItemCommisioning.itemId);
                if (materialInPlace != null)
                    countNead = dataItemCommisioning.count - materialInPlace.count;

                DataCreateCloc newItem = new DataCreateCloc()
                {
                    countNead = countNead,
                    currentInInventory = 0,
                    itemId = dataItemCommisioning.itemId
                };
                // The inventory count stays 0 when the player holds none of this item.
                var thingInInventoryItem = currentCharInfo.inventory.items.FirstOrDefault(x => x.itemId == dataItemCommisioning.itemId);
                if (thingInInventoryItem != null)
                    newItem.currentInInventory = thingInInventoryItem.count;
                items.Add(newItem);
            }
            scroller.SetInfo(items.ToArray());
        }

        /// <summary>
        /// Отправка допполнительных ингредиентов на создание хранилища
        /// </summary>
        public void OnSendAddThings()
        {
            var items = new List<ItemThing>();
            // Only rows with a positive counter become request entries, so an all-zero selection
            // sends nothing.
            foreach (var item in scroller.itemsList)
            {
                var dataCreateCloc = item.itemInfo;
                var currentCount = item.buttonsIncDec.currentCounter;
                if (currentCount > 0)
                {
                    var data = new ItemThing();
                    data.count = currentCount;
                    data.itemId = dataCreateCloc.itemId;
                    items.Add(data);
                }
            }
            // The window closes before sending, and it also closes when nothing was selected.
            windowRoot.Hide();
            if (items.Count > 0)
                SendAddThings(items.ToArray());
        }

        private void SendAddThings(ItemThing[] items)
        {
            networkCommands.SendAddThingsToPlace(clotObjectId, items, (reply) =>
            {
                // The reply is not inspected; the window is hidden again whatever the server
                // answers.
                windowRoot.Hide();
            });
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Update()
        {
            // Time is added after the check. With timeUpdate at 0.3, CustomUpdate runs on the
            // first frame where the accumulated time exceeds 0.3 s, and the counter then restarts
            // from 0.
            if (currentTime > timeUpdate)
            {
                currentTime = 0;
                CustomUpdate();
            }
            currentTime += Time.deltaTime;
        }

        /// <summary>
        /// Обновление данных 
        /// </summary>
        private void CustomUpdate()
        {
            var marker = mapMarkers.GetMarkerToId(clotObjectId);
            if (marker != null)
            {
                // Within action distance only the send button is shown; otherwise only the too-far
                // label is shown.
                if (MapUtils.CheckActionDistance(marker))
                {
                    buttonRoot.gameObject.SetActive(true);
                    labelIsFar.gameObject.SetActive(false);
                }
                else
                {
                    buttonRoot.gameObject.SetActive(false);
                    labelIsFar.gameObject.SetActive(true);
                }

                // distanceToPlayerKm is converted to whole metres by truncation: 0.1237 km gives
                // 123 m.
                var distance = (int)(marker.distanceToPlayerKm * 1000);
                textDistance.text = "Расстояние: " + distance + " м";
            }
            else
            {
                // The marker no longer exists, so the window closes. Once inactive, the object
                // gets no Update calls until Show resets currentTime.
                currentTime = float.MinValue;
                Hide();
            }
        }

    }
}
