/*
 * A slot button that tells a short press from a long hold. Pressing starts a timer that Update
 * advances. Once the timer reaches delayLongPress, the long-press callback fires and the press is
 * cleared, so the following release only fires the release callback. A release before the delay
 * also fires the press callback, but only while the overlay image marks the slot as enabled.
 */
using System;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class ArenaThingItem : Button
    {
        /// <summary>
        /// Set only by the first SetBattleSlotData call, and only when that slot holds an item.
        /// </summary>
        public EventBattleInfo.ItemData battleSlotData { get; private set; }
        public int slotId;
        /// <summary>
        /// Time in seconds. With 0, a press counts as long from the start, so the short-press
        /// callback can never fire.
        /// </summary>
        public float delayLongPress;
        public bool isPressNow { get; private set; }

        private float currentTimePress;

        public Image imageEnable;

        public bool isEnable
        {
            get { return imageEnable.enabled; }
            set { imageEnable.enabled = value; }
        }

        public Action<ArenaThingItem> OnPressItem;
        public Action<ArenaThingItem> OnLongPressItem;
        public Action<ArenaThingItem> OnLongUnpressPressItem;

        public override void OnPointerDown(PointerEventData eventData)
        {
            currentTimePress = 0;
            isPressNow = true;
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // The release callback fires on every pointer up, whether the press was short or long.
            if (OnLongUnpressPressItem != null)
            {
                OnLongUnpressPressItem(this);
            }

            // isPressNow is already false after a long press has fired, which blocks the
            // short-press callback here.
            if (isPressNow && !IsTimeLongPress() && isEnable && OnPressItem != null)
            {
                OnPressItem(this);
            }
            isPressNow = false;
            base.OnPointerUp(eventData);
        }

        bool IsTimeLongPress()
        {
            return currentTimePress >= delayLongPress;
        }

        void Update()
        {
            if (isPressNow)
            {
                currentTimePress += Time.deltaTime;
                if (IsTimeLongPress())
                {
                    isPressNow = false;
                    if (OnLongPressItem != null)
                    {
                        OnLongPressItem(this);
                    }
                }
            }
        }

        /// <summary>
        /// Item data and icon load only once per button; later calls update just the enabled flag.
        /// </summary>
        bool isSetLoadImageSlot = false;

        public void SetBattleSlotData(EventBattleInfo.BattleSlotData battleSlotData)
        {
            isEnable = battleSlotData.enabled;
            if (!isSetLoadImageSlot)
            {
                isSetLoadImageSlot = true;
                if (battleSlotData.item != null)
                {
                    this.battleSlotData = battleSlotData.item;
                    var thingInfo = GameResources.GetThingInfo(battleSlotData.item.itemId);
                    if (thingInfo != null)
                    {
                        var icon = GlobalApiValues.CreateUrlSmallImage(thingInfo.icon);
                        // The icon goes into the Button's own image once it downloads. A failed
                        // download leaves the current sprite.
                        ImageDowloader.LoadImage(icon, (sprite, isOk) =>
                        {
                            if (isOk)
                            {
                                image.sprite = sprite;
                            }
                        });
                    }
                }
            }
        }
    }
}
