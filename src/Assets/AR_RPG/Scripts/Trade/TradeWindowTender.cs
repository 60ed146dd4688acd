/*
 * A modal window showing both sides of a trade. windowTenderItemOutThing holds what the offer
 * gives and windowTenderItemInThing holds what it asks for. A button press goes first to
 * OnButtonPress, which the accept and withdraw modes set and which returns true to stop. Otherwise
 * both sides must have a thing selected, or a localized message appears. The selected things and
 * counts are then packed into a ResultSelectTender for OnSelectOk. Image presses on either side
 * are forwarded to OnPressImageItemInThing or OnPressImageItemOutThing, connected in Awake.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.UI.Window;
using System;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Trade
{
    //====================================================================================
    public class TradeWindowTender : ModalWindowBase
    {
        public TradeWindowTenderItem windowTenderItemInThing;
        public TradeWindowTenderItem windowTenderItemOutThing;

        public Text headerText;
        public Text buttonWindow;

        public ModalQuestionWindow modalQuestionWindow;
       

        /// <summary>
        /// Set by the controller for each mode. They open the picker for the matching side.
        /// </summary>
        public Action OnPressImageItemInThing;
        public Action OnPressImageItemOutThing;

        public Action<ResultSelectTender> OnSelectOk;
        /// <summary>
        /// Returns true when it has handled the press, which skips selection checking and
        /// OnSelectOk.
        /// </summary>
        public Func<bool> OnButtonPress;
        public class ResultSelectTender
        {
            public InventoryMain.Item itemOut;
            public InventoryMain.Item itemIn;

            public int countOut;
            public int countIn;
        }

        //====================================================================================
        public  void OnPressDownButton()
        {
            if (OnButtonPress != null)
            {
                // A false result falls through to the new-offer path below.
                if (OnButtonPress())
                {
                    return;
                }
            }

            // Either side without a selected thing blocks the result, for example right after
            // ClearInfo with nothing picked yet.
            if (windowTenderItemInThing.thingInfo == null || windowTenderItemOutThing.thingInfo == null)
            {
                modalQuestionWindow.Show(Localization.Localization.GetCommon("thins_not_selected"), false);
                // Both buttons only close the message and leave the tender window open, so the
                // player can still pick.
                modalQuestionWindow.OnPressCenter = () => { modalQuestionWindow.Hide(); };
                modalQuestionWindow.OnPressClose = () => { modalQuestionWindow.Hide(); };
                return;
            }

            ResultSelectTender resultSelectTender = new ResultSelectTender();
            // The In side fills itemIn and countIn, and the Out side fills itemOut and countOut.
            resultSelectTender.itemIn = windowTenderItemInThing.thingInfo;
            resultSelectTender.itemOut = windowTenderItemOutThing.thingInfo;
            resultSelectTender.countOut = windowTenderItemOutThing.count;
            resultSelectTender.countIn = windowTenderItemInThing.count;

            OnSelectOk?.Invoke(resultSelectTender);
        }
        //====================================================================================
        public void SetWindowText(string text)
        {
            headerText.text = text;
        }
        //====================================================================================
        public void SetInfo(TenderItemData tenderItemData)
        {
            // The offered thing goes to the Out side and the requested thing to the In side, the
            // same mapping ResultSelectTender uses.
            windowTenderItemOutThing.SetInfo(tenderItemData.offerThing.idName, tenderItemData.countOfferThings);
            windowTenderItemInThing.SetInfo(tenderItemData.exchangeToThing.idName, tenderItemData.countExchangeToThing);
        }
        //====================================================================================
        private void Awake()
        {
            // The item argument is dropped because the outward callbacks take no arguments.
            windowTenderItemInThing.OnPressImageItem = (item) =>
            {
                OnPressImageItemInThing?.Invoke();
            };
            windowTenderItemOutThing.OnPressImageItem = (item) =>
            {

                OnPressImageItemOutThing?.Invoke();
            };
        }
        //====================================================================================
        public void EnableButtonImage(bool isEnable)
        {
            windowTenderItemInThing.EnableButtonImage(isEnable);
            windowTenderItemOutThing.EnableButtonImage(isEnable);
        }
        //====================================================================================
        public void EnableCountButtons(bool isEnable)
        {
            windowTenderItemInThing.EnableCountButtons(isEnable);
            windowTenderItemOutThing.EnableCountButtons(isEnable);
        }
        //====================================================================================
        public void SetTextButton(string textButton)
        {
            buttonWindow.text = textButton;
        }
        //====================================================================================
        public void SetSelectOfferThingInfo(InventoryMain.Item thingInfo)
        {
            // Fills the In side, whose count may range from 1 to 999 because the player does not
            // need to own this thing.
            windowTenderItemInThing.SetInfo(thingInfo, 1, 999);
        }
        //====================================================================================
        //====================================================================================
        public void SetSelectExchangeToThingInfo(InventoryMain.Item thingInfo)
        {
            // Fills the Out side, capped by the owned count. For example, 5 owned allows 1 to 5.
            windowTenderItemOutThing.SetInfo(thingInfo, 1, thingInfo.inventoryItem.count);
        }
        public void ClearInfo()
        {
            windowTenderItemInThing.ClearInfo();
            windowTenderItemOutThing.ClearInfo();
        }
        //====================================================================================
    }
    //====================================================================================
}
