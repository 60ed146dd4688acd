/*
 * Rebuilds the component rows for a recipe and tracks whether every component is satisfied. Each
 * call clears both lines, fills the first up to maxThingsToFirstLine entries and puts the rest on
 * a second line. The second line is shown only when it gets an entry. Icon presses from any row
 * are relayed to OnPressIcon.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopItemsToNeedCreateThing : MonoBehaviour 
    {
        public Transform firstLineThings;
        public Transform secondLineThings;
        public Transform prefItem;
        public int maxThingsToFirstLine = 4;

        public Action<ReceiptItem.ComponentReceipt> OnPressIcon;

        public bool isCanCreateThing { get; private set; }

        /// <summary>
        /// Each child is deactivated before the deferred Destroy, so it leaves the layout in the
        /// same frame.
        /// </summary>
        private void RemoveItems(Transform rootItems)
        {
            rootItems.Cast<Transform>().ForEach(x =>
            {
                x.gameObject.SetActive(false);
                Destroy(x.gameObject);
            });
        }

        public void CreateItems(ReceiptItem.ComponentReceipt[] items)
        {
            RemoveItems(firstLineThings);
            RemoveItems(secondLineThings);
            secondLineThings.gameObject.SetActive(false);
            // Starts true and is cleared by any row that reports a shortfall, so an empty
            // component array leaves it true.
            isCanCreateThing = true;
            for (int i = 0; i < items.Length; i++)
            {
                WorkshopItemNeedThing itemNeedThing = null;
                // With the default of 4, indexes 0 to 3 go on the first line and index 4 onward on
                // the second.
                if (i < maxThingsToFirstLine)
                {
                    itemNeedThing = this.CreateGameobject<WorkshopItemNeedThing>(prefItem, firstLineThings);
                }
                else
                {
                    itemNeedThing = this.CreateGameobject<WorkshopItemNeedThing>(prefItem, secondLineThings);
                    secondLineThings.gameObject.SetActive(true);
                }
                
                // Rows call this relay instead of OnPressIcon itself, so they use whatever handler
                // is assigned at press time.
                itemNeedThing.OnPressToIcon = OnPressToIcon;

                if (!itemNeedThing.SetInfo(items[i]))
                {
                    isCanCreateThing = false;
                }
            }
        }

        private void OnPressToIcon(ReceiptItem.ComponentReceipt componentReceipt)
        {
            if (OnPressIcon != null)
            {
                OnPressIcon(componentReceipt);
            }
        }
    }
}
