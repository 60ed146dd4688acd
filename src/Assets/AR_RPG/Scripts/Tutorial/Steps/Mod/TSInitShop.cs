/*
 * Calls the shop scroller's ShowOnlyByItems and ends the step at once.
 */
using Assets.AR_RPG.Scripts.Shop;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSInitShop : TutorialStepBase
	{
		public ShopScroller shopScroller;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			shopScroller.ShowOnlyByItems();
			ExitStep();
		}
	}
}
