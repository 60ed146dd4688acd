/*
 * Tells nearObjectsController to select the object with this id as nearest and exits at once.
 */
using Assets.AR_RPG.Scripts.UI.Window.NearObjects;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSSetDirectionArrow : TutorialStepBase
	{
		public long id;

		public NearObjectsController nearObjectsController;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			nearObjectsController.OnSelectNearestObject(id);
			ExitStep();
		}
	}
}
