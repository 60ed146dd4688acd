/*
 * Drives the two inventory modals: the item-info window and the paper-doll slot picker. Awake
 * routes both windows' buttons to one handler, which raises OnPressButton with the slot picked in
 * the picker. Each show method fills a window and then restarts a single coroutine that recomputes
 * the item's remaining lifetime every 0.3 s. StopAllCoroutines runs first, so only the most
 * recently shown item writes to the lifetime label. Putting on an artifact of another fraction
 * opens the window with empty button text, which hides the action button.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.AR_RPG.Scripts.GameEnums;
using UnityEngine;
using Random = UnityEngine.Random;
using Type = Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryWindows : MonoBehaviour
    {
        public LString textButtonPutOffL;

        public LString textButtonPutOnL;

        public LString textHeaderPutOffL;

        public LString textHeaderPutOnL;

        public InventoryWindowModalItemInfo itemInfoWindow;
        public WindowSelectPaperDollSlot windowSelectManSlot;

        public Action<InventorySlotOnDoll> OnPressButton;

        public void UpdateIndexSlots(Type[] slots)
        {
            windowSelectManSlot.manAndItems.UpdateIndexSlots(slots);
        }

        // Use this for initialization
        private void Awake()
        {
            // Plain assignment, so this replaces any handler the windows already had.
            itemInfoWindow.OnPressButton = OnPressButtonWindow;
            windowSelectManSlot.OnPressButton = OnPressButtonWindow;
        }

        public void OnPressButtonWindow()
        {
            // The argument is the last slot tapped in the picker, or null if no slot has been
            // tapped yet.
            if (OnPressButton != null)
                OnPressButton(windowSelectManSlot.selectItem);
        }

        /// <summary>
        /// Only fills the window and starts the countdown; it does not show the window.
        /// </summary>
        public void SetInfo(InventoryMain.Item itemInfo)
        {
            itemInfoWindow.SetInfo(itemInfo);
            StopAllCoroutines();
            StartCoroutine(UpdateSetInfoDuration(itemInfo.inventoryItem));
        }

        /// <summary>
        /// Runs until StopAllCoroutines is called or the component stops. Items without a duration
        /// never touch the label, so it stays as SetInfo left it, empty.
        /// </summary>
        private IEnumerator UpdateSetInfoDuration(DataFromApi.InventoryItem inventoryItem)
        {
            while (true)
            {
                if (inventoryItem.duration != null)
                {
                    var seconds = inventoryItem.duration.Value;


                    var uploadTime = inventoryItem.dataTime;


                    // DateTime.Now is local time, so dataTime must be local too. Example: a
                    // duration of 3600 s and a dataTime 10 minutes ago give 3600 − 600 = 3000 s,
                    // which is shown as 50 minutes.
                    var timeSpenFromUpload = DateTime.Now - uploadTime;

                    var timeRest = seconds - timeSpenFromUpload.TotalSeconds;
                    // After expiry the label is hidden, but the loop keeps polling.
                    if (timeRest > 0)
                    {
                        var timeLiveSpan = TimeSpan.FromSeconds(timeRest);
                        itemInfoWindow.SetTimeLive(TimeSpanToStringFormater.Format(timeLiveSpan));
                    }
                    else
                    {
                        itemInfoWindow.SetTimeLive(string.Empty);
                    }
                }

                yield return new WaitForSeconds(0.3f);
            }
        }

        public void ShowWindowSelectManSlot(InventoryMain.Item setItemInfo)
        {
            windowSelectManSlot.SetInfo(setItemInfo);
            windowSelectManSlot.Show();
            StopAllCoroutines();
            StartCoroutine(UpdateSetInfoDuration(setItemInfo.inventoryItem));
        }

        public void ShowInfoWindowPutOff(DataFromApi.InventoryItem itemInventory)
        {
            itemInfoWindow.SetInfo(itemInventory, textHeaderPutOffL, textButtonPutOffL);
            EnableInfoWindow();
            StopAllCoroutines();
            StartCoroutine(UpdateSetInfoDuration(itemInventory));
        }

        public void ShowtInfoWindowPutOn(DataFromApi.InventoryItem itemInventory)
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (charInfo != null)
            {
                var fraction = charInfo.stats.GetEnum<Fraction>("fraction");
                var itemInfo = GameResources.GetThingInfo(itemInventory.itemId);
                // Only artifacts that carry a fraction different from the character's lose the
                // button; an artifact with no fraction can be put on by anyone.
                if (itemInfo != null && itemInfo.type == Type.Artifact && itemInfo.fraction != null &&
                    itemInfo.fraction != fraction)
                {
                    itemInfoWindow.SetInfo(itemInventory, textHeaderPutOnL, string.Empty);
                }
                else
                {
                    itemInfoWindow.SetInfo(itemInventory, textHeaderPutOnL, textButtonPutOnL);
                }
            }
            else
            {
                // With no character info loaded, the fraction check is skipped and the button is
                // always offered.
                itemInfoWindow.SetInfo(itemInventory, textHeaderPutOnL, textButtonPutOnL);
            }

            EnableInfoWindow();
            StopAllCoroutines();
            StartCoroutine(UpdateSetInfoDuration(itemInventory));
        }

        public void ShowInfoWindowInformationToItem()
        {
            // Empty header and button text hide both, leaving the item content from the last
            // SetInfo in place.
            itemInfoWindow.SetText(string.Empty, string.Empty);
            EnableInfoWindow();
        }

        private void EnableInfoWindow()
        {
            itemInfoWindow.Show();
        }

        public void HideInfoWindow()
        {
            itemInfoWindow.Hide();
        }

        public void HideWindowSelectManSlot()
        {
            windowSelectManSlot.Hide();
        }
    }
}
