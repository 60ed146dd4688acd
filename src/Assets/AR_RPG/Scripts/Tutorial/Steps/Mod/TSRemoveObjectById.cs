/*
 * Deletes the map object with the given id through UpdateObjectsFromApi and exits at once.
 */
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSRemoveObjectById : TutorialStepBase
	{
		public long id;
		public override void EnterStep(TutorialSteps learningSteps)
		{
			UpdateObjectsFromApi.DeleteObject(id);

			ExitStep();
		}
	}
}
