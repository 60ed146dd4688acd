/*
 * Prepares the workshop for the tutorial and then shows the info window. It builds receipts with
 * exceptionsIds, filters them to artifacts, locks vertical scrolling, and leaves only the first
 * listed item clickable. Pressing an item replaces the player's inventory with that receipt's
 * components, hides the tutorial interface, and ends the step.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.DataFromApi;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using Assets.AR_RPG.Scripts;
    using Assets.AR_RPG.Scripts.GameInformation;
    using Assets.AR_RPG.Scripts.UserData;
    using Assets.AR_RPG.Scripts.Workshop;

    public class TSWorkshopInit : TSShowInfoWindow
    {
        public ScrollRect scrollRectWorkshop;
        public WorkshopMain workshopMain;

        public string[] exceptionsIds;

        /// <summary>
        /// Makes index 0 interactable and every other entry not, so three items become true, false,
        /// false. Entries without a Button are skipped.
        /// </summary>
        private void EnableItem()
        {
            var items = workshopMain.scroller.itemsList;
            if (items != null && items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    Button btn = items[i].GetComponent<Button>();
                    if (btn != null)
                    {
                        if (i == 0)
                        {
                            btn.interactable = true;
                        }
                        else
                        {
                            btn.interactable = false;
                        }
                    }
                }
            }
        }

        public override void EnterStep(TutorialSteps learningSteps)
        {
            this.workshopMain.exceptionsIds = this.exceptionsIds;
            this.workshopMain.CreateReceipts(this.exceptionsIds);

            this.workshopMain.OnFilterByType(ThingTypes.Type.Artifact);

            this.scrollRectWorkshop.vertical = false;
            this.workshopMain.OnPressItem = OnPressItem;

            // Runs after receipt creation and the artifact filter, so it acts on the scroller list
            // as those calls leave it.
            this.EnableItem();

            // The base EnterStep opens the info window, and HideAllButtons follows it.
            base.EnterStep(learningSteps);

            learningSteps.learningGameInterface.HideAllButtons();
        }

        private void OnPressItem(WorkshopScrollerItem workshopScrollerItem)
        {
            UpdateCharThings(workshopScrollerItem);
            workshopMain.OnPressItem = null;

            learningSteps.learningGameInterface.Hide();
            ExitStep();
        }

        /// <summary>
        /// Overwrites the whole inventory with one item per receipt component rather than adding to
        /// it. For example, components (A, 2) and (B, 1) leave exactly two items, with counts 2 and
        /// 1. Nothing happens when there is no current character.
        /// </summary>
        public void UpdateCharThings(WorkshopScrollerItem workshopScrollerItem)
        {
            CharInfo currentChar = GlobalGameInfo.currentPlayerCharacterInfo;

            if (currentChar != null)
            {
                ReceiptItem item = workshopScrollerItem.itemInfo;

                List<InventoryItem> newList = new List<InventoryItem>();
                foreach (ReceiptItem.ComponentReceipt comp in item.components)
                {
                    InventoryItem inventoryItem = new InventoryItem();
                    inventoryItem.itemId = comp.item;
                    inventoryItem.count = comp.count;
                    inventoryItem.useCount = 0;
                    inventoryItem.slot = -1;
                    newList.Add(inventoryItem);
                }

                currentChar.inventory.items = newList.ToArray();
            }
        }
    }
}
