/*
 * Opens the tender window for giving away one of the player's items and chains it to an item
 * picker. Each ShowWindowCreateNewMyOffer resets the slot, allows image and count input, and
 * replaces the window's handlers. Tapping the slot shows the given inventory in
 * TradeWindowSelectThing, and picking an item fills the slot with count 1. Confirming hides the
 * window and passes the result to OnTransferItem.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Trade;
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Group
{
    public class WindowTransferController :MonoBehaviour
    {
        [SerializeField]
        public TradeWindowSelectThing windowSelectThing;
        [HideInInspector]
        public long transferCharacter;
        [SerializeField]
        public TransferItemTender windowTender;
        public Action<TransferItemTender.ResultSelectTender> OnTransferItem;

        public void ShowWindowCreateNewMyOffer(InventoryItem[] inventoryItems)
        {
            windowTender.ClearInfo();
            windowTender.EnableButtonImage(true);
            windowTender.EnableCountButtons(true);
            windowTender.Show();
            windowTender.OnPressImageItemOutThing = () =>
            {
                windowSelectThing.OnPressItem = OnPressItemOutTo;
                windowSelectThing.ShowMyThings(inventoryItems);
            };
            windowTender.OnSelectOk = result =>
            {
                windowTender.Hide();
                if (OnTransferItem != null)
                {
                    OnTransferItem(result);
                }
            };
        }

        void OnPressItemOutTo(Inventory.InventoryMain.Item thingInfo)
        {            
            windowTender.SetSelectExchangeToThingInfo(thingInfo);
        }

    }
}
