/*
 * Modal window where the player picks one item and a count to hand over, built around a single
 * TransferWindowTenderItem. The confirm button calls OnButtonPress first, which can stop the flow
 * by returning true. It then requires a selected item and reports that item and the chosen count
 * through OnSelectOk. Image taps on the inner window are forwarded through
 * OnPressImageItemOutThing so the owner can open an item picker.
 */
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.UI.Window;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class TransferItemTender : ModalWindowBase
    {
        [SerializeField]
        public TransferWindowTenderItem windowTenderItemOutThing;        
        [SerializeField]
        public Text headerText;
        [SerializeField]
        public Text buttonWindow;
        [SerializeField]
        public ModalQuestionWindow modalQuestionWindow;
        public Action OnPressImageItemOutThing;
        public Action<ResultSelectTender> OnSelectOk;
        public Func<bool> OnButtonPress;

        public class ResultSelectTender
        {
            public InventoryMain.Item itemOut;
            public int countOut;
        }

        public void OnPressDownButton()
        {
            if (OnButtonPress != null && OnButtonPress())
            {
                return;
            }
            // thingInfo is set only by the Item overload of SetInfo and nulled by ClearInfo; the
            // name-id overload used by SetInfo(TenderItemData) leaves it as is.
            if (windowTenderItemOutThing.thingInfo == null)
            {
                modalQuestionWindow.Show("No select things.", false);
                modalQuestionWindow.OnPressCenter = () =>
                {
                    modalQuestionWindow.Hide();
                };
                return;
            }

            // The count is read live from the counter at the moment of the press.
            var result = new ResultSelectTender();
            result.itemOut = windowTenderItemOutThing.thingInfo;
            result.countOut = windowTenderItemOutThing.count;

            if (OnSelectOk != null)
            {
                OnSelectOk.Invoke(result);
            }

        }

        public void SetWindowText(string text)
        {
            headerText.text = text;
        }

        public void SetInfo(TenderItemData tenderItemData)
        {
            windowTenderItemOutThing.SetInfo(tenderItemData.offerThing.idName, tenderItemData.countOfferThings);
        }

        public TransferItemTender()
        {
            
        }

        /// <summary>
        /// Awake wires the inner image tap to the public action; the null check lets that action be
        /// assigned or cleared at any time.
        /// </summary>
        private void Awake()
        {
            windowTenderItemOutThing.OnPressImageItem = item =>
            {
                if (OnPressImageItemOutThing != null)
                {
                    OnPressImageItemOutThing();
                };
            };
        }

        public void EnableButtonImage(bool isEnable)
        {
            windowTenderItemOutThing.EnableButtonImage(isEnable);
        }
        public void EnableCountButtons(bool isEnable)
        {
            windowTenderItemOutThing.EnableCountButtons(isEnable);

        }

        public void SetTextButton(string textButton)
        {
            buttonWindow.text = textButton;
        }

        /// <summary>
        /// A newly picked item always starts at count 1.
        /// </summary>
        public void SetSelectExchangeToThingInfo(InventoryMain.Item thingInfo)
        {
            windowTenderItemOutThing.SetInfo(thingInfo, 1);
        }

        public void ClearInfo()
        {
            windowTenderItemOutThing.ClearInfo();
        }

    }
}
