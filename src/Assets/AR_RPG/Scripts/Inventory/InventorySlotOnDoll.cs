/*
 * Represents one slot on the paper doll: its type, its index in the character's slot list, the
 * equipped item and its icon. Presses are passed on through OnPressItem; icons are fetched by URL
 * and applied only when the download succeeds.
 */
using System;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventorySlotOnDoll : MonoBehaviour
    {
        /// <summary>
        /// ChackSlotItem compares against this to decide whether the slot stays visible.
        /// </summary>
        public Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type typePutOn;

        public DataFromApi.InventoryItem itemInventory { get; private set; }

        public Action<InventorySlotOnDoll> OnPressItem;

        public Image iconItem;

        public Transform selector;

        /// <summary>
        /// Set by InventorySlotsOnDoll from the position in the character's slot type list, with -1
        /// for an unmapped slot; equipping targets this value.
        /// </summary>
        public int indexSlot;

        private Sprite defaultSprite;

        private string iconPath;

        public void ChackSlotItem(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type itemType)
        {
            // Only slots of the given item type stay active; all others are deactivated.
            if (typePutOn == itemType)
                EnableItem();
            else
                DisableItem();
        }

        void EnableItem()
        {
            this.gameObject.SetActive(true);
        }

        void DisableItem()
        {
            this.gameObject.SetActive(false);
        }

        public void OnPress()
        {
            if (OnPressItem != null)
                OnPressItem(this);
        }

        void Destroy()
        {
            ImageDowloader.StopLoad(iconPath);
        }

        public void SetInfo(DataFromApi.InventoryItem itemInventory)
        {
            this.itemInventory = itemInventory;

            // Passing null clears the item and hides the icon.
            if (itemInventory == null)
            {
                iconItem.enabled = false;
                return;
            }
            SetImageByItemStringId(itemInventory.itemId, new UnityEngine.Color(1, 1, 1, 1));
        }


        public void SetImageByItemStringId(string id, UnityEngine.Color color)
        {
            // Nothing is loaded if the details dictionary is not present or the id is not in it;
            // the icon keeps its current state.
            if (GameResources.dictThingsDetails != null)
            {
                DataFromApi.ThingDetails thing = null;
                if (id != null && GameResources.dictThingsDetails.TryGetValue(id, out thing))
                {
                    iconPath = GlobalApiValues.GetUrlWithRootServer(thing.icon);

                    ImageDowloader.LoadImage(iconPath, (sprite, success) =>
                    {
                        // The null check uses Unity's object comparison, so a callback arriving
                        // after the image was destroyed does nothing. The color lets callers dim
                        // the icon, as the 0.8 alpha preview in InventorySlotsOnDoll does.
                        if (success && iconItem != null)
                        {
                            iconItem.sprite = sprite;
                            iconItem.enabled = true;
                            iconItem.color = color;
                        }
                    });
                }
            }
        }

        public void SetImage(string url)
        {
            // Hides the icon and selector first, so the slot looks empty until the download
            // succeeds.
            SetDefaultImage();
            iconPath = GlobalApiValues.GetUrlWithRootServer(url);
            ImageDowloader.LoadImage(iconPath, (sprite, success) =>
            {
                if (success && iconItem != null)
                {
                    iconItem.sprite = sprite;
                    iconItem.enabled = true;
                    iconItem.color = new UnityEngine.Color(1, 1, 1, 1);
                }
            });
        }

        public void EnableSelector()
        {
            selector.gameObject.SetActive(true);
        }

        public void DisableSelector()
        {
            selector.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hiding the icon leaves its sprite in place; it becomes visible again only when a new
        /// load succeeds.
        /// </summary>
        public void SetDefaultImage()
        {
            iconItem.enabled = false;
            DisableSelector();
        }
    }
}
