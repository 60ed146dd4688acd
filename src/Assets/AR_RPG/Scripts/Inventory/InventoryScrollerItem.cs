/*
 * Renders one entry of the inventory list: name, count, usage or remaining lifetime text, and an
 * icon loaded asynchronously. SetInfo resets the entry and restarts a timer coroutine for items
 * with a duration, which refreshes the remaining time every second. ResetItem cancels the icon
 * download and the timer and restores the default icon; it also runs on destroy.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryScrollerItem : ScrollerItemBase
    {
        public Image imageItem;

        public WaitIndicator waitIndicatorImageDownload;

        public Text textName;

        public Text textCountItem;

        public Text lifeTimeThingText;

        public InventoryMain.Item itemInfo { get; private set; }

        /// <summary>
        /// May be called again on a reused entry, so texts and the coroutine are reset here before
        /// new values are set.
        /// </summary>
        public void SetInfo(InventoryMain.Item item, int index)
        {
            textCountItem.text = string.Empty;
            this.itemInfo = item;
            waitIndicatorImageDownload.Hide();

            if (itemInfo.inventoryItem.duration == null)
            {
                lifeTimeThingText.text = string.Empty;
            }

            if (item.info != null)
            {
                textName.text = Localization.Localization.GetThingName(item.info.id);

                // A count of -1 means no count is shown; a count of 3 shows "x3".
                if (item.inventoryItem.count != -1)
                {
                    textCountItem.text = "x" + item.inventoryItem.count;
                }

                // When the thing details are found the used count is shown together with the total
                // from the details; otherwise only the used count.
                if (item.inventoryItem.useCount > 0)
                {
                    var thingInfo = GameResources.GetThingInfo(item.inventoryItem.itemId);
                    if (thingInfo != null)
                    {
                        lifeTimeThingText.text = FormatInfo.UsingThingStringWithSeparator(item.inventoryItem.useCount,
                            thingInfo.useCount);
                    }
                    else
                    {
                        lifeTimeThingText.text = FormatInfo.UsingThingString(item.inventoryItem.useCount);
                    }
                }

                FormatInfo.UsingThingInfo(lifeTimeThingText, item.info);

                SetIcon(item);
            }

            // Stopping first keeps a reused entry from running two timers.
            base.StopAllCoroutines();
            if (itemInfo.inventoryItem.duration != null)
            {
                base.StartCoroutine(UpdateTimeLiveToDelay(index));
            }
        }

        IEnumerator UpdateTimeLiveToDelay(int index)
        {
            UpdateTimeLive();
            // Staggers the per-second updates across entries: entry 5 waits 0.15 s, and the wait
            // stops growing at 10 s.
            var delay = index * 0.03f;

            if (delay > 10)
                delay = 10;

            yield return new WaitForSeconds(delay);

            while (true)
            {
                UpdateTimeLive();
                yield return new WaitForSeconds(1f);
            }
        }

        void UpdateTimeLive()
        {
            if (itemInfo.inventoryItem.duration != null)
            {
                // Remaining seconds are the duration minus the time since dataTime, measured
                // against local time: with 3600 and 600 seconds elapsed it shows 3000 seconds
                // formatted. At zero or below the text is cleared, but the loop keeps running.
                long lifeTime = itemInfo.inventoryItem.duration.Value;
                DateTime inventoryDataTime = itemInfo.inventoryItem.dataTime;
                var time = DateTime.Now - inventoryDataTime;
                double needTime = lifeTime - time.TotalSeconds;

                if (needTime > 0)
                {
                    var timeSpan = TimeSpan.FromSeconds(needTime);
                    lifeTimeThingText.text = TimeSpanToStringFormater.Format(timeSpan);
                }
                else
                {
                    lifeTimeThingText.text = string.Empty;
                }
            }
        }

        void OnDestroy()
        {
            ResetItem();
        }

        private Sprite defaultSprite;

        private string urlIcon;
        void SetIcon(InventoryMain.Item item)
        {
            // Captures the prefab's sprite once, so later reuses can fall back to it before the
            // new icon loads.
            if (defaultSprite == null)
            {
                defaultSprite = imageItem.sprite;
            }

            imageItem.sprite = defaultSprite;
            urlIcon = GlobalApiValues.CreateUrlSmallImage(item.info.icon);
            // The callback is kept in a field so ResetItem can pass the same delegate to StopLoad.
            OnLoad = (sprite, success) =>
            {
                if (success)
                {
                    imageItem.sprite = sprite;
                }
            };

            ImageDowloader.LoadImage(urlIcon, OnLoad);
        }


        Action<Sprite, bool> OnLoad;

        public override void ResetItem()
        {
            if (OnLoad != null)
                ImageDowloader.StopLoad(OnLoad);

            base.StopAllCoroutines();

            if (defaultSprite != null)
            {
                imageItem.sprite = defaultSprite;
            }
        }
    }
}
