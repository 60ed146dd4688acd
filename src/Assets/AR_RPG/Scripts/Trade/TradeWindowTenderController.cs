/*
 * Sets up the shared TradeWindowTender for three modes: another player's offer, the player's own
 * offer, and a new offer. The first two show the offer read-only and install a one-shot
 * OnButtonPress that hides the window and raises OnAsseptPlayerOffer or OnRemovePlayerOffer.
 * Create mode resets the window, enables the pickers and counters, and routes image presses to
 * TradeWindowSelectThing. The Out side lists the given inventory and the In side lists all game
 * things. The confirmed result hides the window and raises OnCreateNewOffer.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Trade
{
    //====================================================================================
    public class TradeWindowTenderController : MonoBehaviour
    {
        /// <summary>
        /// One picker serves both sides, so each open replaces its header and OnPressItem.
        /// </summary>
        public TradeWindowSelectThing windowSelectThing;
        public TradeWindowTender windowTender;
        //================================================================================
        public LString textHeaderOtherOffersL;
        public LString textHeaderMyOfferL;
        public LString textHeaderNewMyOfferL;

        public LString textButtonOtherOffersL;
        public LString textButtonMyOfferL;
        public LString textButtonNewMyOfferL;

        public LString textHeaderWindowItemsOfferL;
        public LString textHeaderWindowItemsExchangeToL;

        //================================================================================
        public Action<TradeWindowTender.ResultSelectTender> OnCreateNewOffer;

        public Action<TenderItemData> OnRemovePlayerOffer;

        public Action<TenderItemData> OnAsseptPlayerOffer;



        //====================================================================================
        public void ShowWindowOtherOffers(TenderItemData itemData)
        {
            windowTender.SetInfo(itemData);
            windowTender.SetTextButton(textButtonOtherOffersL);
            windowTender.SetWindowText(textHeaderOtherOffersL);
            // With image and count buttons disabled, the shown offer cannot be edited.
            windowTender.EnableButtonImage(false);
            windowTender.EnableCountButtons(false);
            windowTender.Show();

            windowTender.OnButtonPress = () =>
            {
                // Clears itself before hiding, so the handler runs once for the offer captured in
                // itemData.
                windowTender.OnButtonPress = null;
                windowTender.Hide();
                OnAsseptPlayerOffer?.Invoke(itemData);
                // Returning true stops OnPressDownButton before its selection check and
                // OnSelectOk.
                return true;
            };
        }
        //====================================================================================
        public void ShowWindowMyOffer(TenderItemData itemData)
        {
            windowTender.SetInfo(itemData);
            windowTender.SetTextButton(textButtonMyOfferL);
            windowTender.SetWindowText(textHeaderMyOfferL);
            windowTender.EnableButtonImage(false);
            windowTender.EnableCountButtons(false);
            windowTender.Show();

            windowTender.OnButtonPress = () =>
            {
                windowTender.OnButtonPress = null;
                windowTender.Hide();
                // The withdraw press hands the captured offer to the trade screen, which sends the
                // removal by its offerId.
                OnRemovePlayerOffer?.Invoke(itemData);
                return true;
            };
        }
        //====================================================================================
        public void ShowWindowCreateNewMyOffer(InventoryItem[] inventoryItems)
        {
            // Earlier selections are cleared so a new offer starts empty, and so is the handler an
            // accept or withdraw window closed unpressed left behind.
            windowTender.OnButtonPress = null;
            windowTender.ClearInfo();
            windowTender.SetTextButton(textButtonNewMyOfferL);
            windowTender.SetWindowText(textHeaderNewMyOfferL);
            windowTender.EnableButtonImage(true);
            windowTender.EnableCountButtons(true);
            windowTender.Show();

            // These closures capture inventoryItems, so the picker lists the inventory as it was
            // when this window opened.
            windowTender.OnPressImageItemOutThing = () =>
            {
                windowSelectThing.SetTextHeader(textHeaderWindowItemsOfferL);
                windowSelectThing.OnPressItem = OnPressItemOutTo;
                windowSelectThing.ShowMyThings(inventoryItems);
            };

            windowTender.OnPressImageItemInThing = () =>
            {
                windowSelectThing.SetTextHeader(textHeaderWindowItemsExchangeToL);
                windowSelectThing.OnPressItem = OnPressItemInTo;
                windowSelectThing.ShowAllGameThings();
            };

            // OnSelectOk is reached only because OnButtonPress was cleared when this mode was
            // opened.
            windowTender.OnSelectOk = (result) =>
            {
                windowTender.Hide();
                OnCreateNewOffer?.Invoke(result);
            };
        }
        //====================================================================================
        private void OnPressItemOutTo(InventoryMain.Item thingInfo)
        {
            // The Out side is the thing the player gives, chosen from the inventory.
            windowTender.SetSelectExchangeToThingInfo(thingInfo);
        }
        //====================================================================================
        private void OnPressItemInTo(InventoryMain.Item thingInfo)
        {
            // The In side is the thing the player asks for, chosen from all game things.
            windowTender.SetSelectOfferThingInfo(thingInfo);
        }
        //====================================================================================
    }
    //====================================================================================
}
