/*
 * Calls LocalHookServer's ReturnAllBack, then sends a tutorial update with true. Once the reply
 * arrives, it repeats the connect events and logs the tutorial-end analytics event.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.NetworkApi.Scripts.Api.Commands.Game;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSEnableAllObjectsInMap : TutorialStepBase
	{
		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			ReturnAllObjects();
			// ExitStep does not wait for the reply callback.
			ExitStep();
		}


		public void ReturnAllObjects()
		{
			AccessController<LocalHookServer>.instance.ReturnAllBack();
			TutorialNetworkActivation.SendUpdateTutorial(true, (UpdateTutorial.Reply reply) =>
			{
				TutorialNetworkActivation.SendRepeatConnectEvents(null);

				UnityAnalytics.SendStringEvent(GlobalEventName.eTutorialEnd);
			});
		}
	}
}
