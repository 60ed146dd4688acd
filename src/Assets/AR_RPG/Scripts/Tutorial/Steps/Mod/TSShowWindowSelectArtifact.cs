/*
 * Shows the tutorial info window over the inventory filtered to artifacts and waits for the player
 * to press any item. That press hides the tutorial interface and ends the step.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.GameInformation;
    using Assets.AR_RPG.Scripts.Inventory;
    using UnityEngine;
    using UnityEngine.UI;

    public class TSShowWindowSelectArtifact : TSShowInfoWindow
    {
        public InventorySwitchFilterItems inventorySwitchFilterItems;
        public InventoryMain inventoryMain;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);
            inventorySwitchFilterItems.SetFilterItem(ThingTypes.Type.Artifact);

            learningSteps.learningGameInterface.HideAllButtons();

            inventoryMain.OnPressItem = OnPressItem;
        }

        private void OnPressItem(InventoryScrollerItem inventoryScrollerItem)
        {
            // Cleared first so that a second press no longer reaches this step.
            inventoryMain.OnPressItem = null;

            learningSteps.learningGameInterface.Hide();
            ExitStep();
        }
    }
}
