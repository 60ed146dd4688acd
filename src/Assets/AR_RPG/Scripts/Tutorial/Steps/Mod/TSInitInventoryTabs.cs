/*
 * Switches the inventory to the Artifact filter, then calls DisableAllTabs, and exits at once.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Inventory;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSInitInventoryTabs : TutorialStepBase
	{
		public InventorySwitchFilterItems inventorySwitchFilterItems;
		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);
			inventorySwitchFilterItems.SetFilterItem(ThingTypes.Type.Artifact);
			inventorySwitchFilterItems.DisableAllTabs();
			ExitStep();
		}
	}
}
