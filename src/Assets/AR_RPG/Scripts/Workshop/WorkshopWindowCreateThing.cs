/*
 * Modal window for one recipe. It shows the item's name, localized description, lifetime and icon,
 * and rebuilds the component rows. The create button reports the press together with the shown
 * recipe. Whether creation is possible comes from the rows built by the last ShowWindowInfo call.
 * Pressing a component icon opens a separate item info window with a close button.
 */
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.NetworkApi.Scripts.Api.Commands.Workshop.CreateItem;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Assets.AR_RPG.Scripts.UserData.ReceiptItem;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopWindowCreateThing : ModalWindowImageBase
    {
        public DescriptionInfoText descriptionInfoText;
        public Text nameThing;
        public TextMeshProUGUI descriptionText;
        public Text lifeTimeThingText;
        public Button buttonCreate;
        public InventoryWindowModalItemInfo windowModalItemInfo;
        public WorkshopItemsToNeedCreateThing itemsToNeedCreateThing;

        public ReceiptItem itemInfo { get; private set; }
        public ThingDetails thingDetails { get; private set; }

        public Action<ReceiptItem> OnPressButton;

        public void OnPressDownButton()
        {
            if (OnPressButton != null)
            {
                OnPressButton(itemInfo);
            }
        }

        /// <summary>
        /// Reflects the rows from the last ShowWindowInfo; before any call it is the default false.
        /// </summary>
        public bool IsCanCreateThing()
        {
            return itemsToNeedCreateThing.isCanCreateThing;
        }

        private void UpdateButtonCreate()
        {
            // The button is always shown; the press handler checks IsCanCreateThing instead.
            buttonCreate.gameObject.SetActive(true);
        }

        public void ShowWindowInfo(ReceiptItem itemInfo, ThingDetails thingDetails)
        {
            this.itemInfo = itemInfo;
            this.thingDetails = thingDetails;

            // Rows are built first so the create check matches this recipe before the window
            // appears.
            itemsToNeedCreateThing.CreateItems(itemInfo.components);

            nameThing.text = Localization.Localization.GetThingName(itemInfo.item);
            descriptionText.text = this.descriptionInfoText.GetThingsLocalizeInfo(itemInfo.item);
            // The icon handler is assigned after CreateItems. The rows read it only when an icon
            // is pressed, so they get this one.
            itemsToNeedCreateThing.OnPressIcon = OnPressIconNeedThing;

            // Shows duration only, leaving the text empty for use-count things, unlike the list
            // entry.
            if (thingDetails.duration != null)
            {
                lifeTimeThingText.text = TimeSpanToStringFormater.FormatOnlyMoreZero(thingDetails.duration.timeSpan);
            }
            else
            {
                lifeTimeThingText.text = string.Empty;
            }
            UpdateButtonCreate();
            SetImage(thingDetails.icon);
            Show();            
        }

        private void OnPressIconNeedThing(ComponentReceipt componentReceipt)
        {
            windowModalItemInfo.SetInfo(componentReceipt.item, Localization.Localization.GetThingName(componentReceipt.item), Localization.Localization.GetCommon("close"));
            windowModalItemInfo.Show();
            // The close handler is assigned after Show; it is only read when the button is
            // pressed.
            windowModalItemInfo.OnPressButton = () =>
            {
                windowModalItemInfo.Hide();
            };
        }
    }
}
