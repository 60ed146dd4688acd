/*
 * Replaces the current character's quest book with one quest built from the inspector fields and
 * asks QuestsController to refresh. isPowerPlace picks between a capture_place quest and a
 * clean_out_stash quest, each with its own icon.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Quests;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Inventory;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSSetQuestItemWindow : TutorialStepBase
	{
		public bool isDone;
		public bool isTake;
		public bool isPowerPlace;
		public int current;
		public int total = 1;
		public int questId = 1;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			var currentChar = GlobalGameInfo.currentPlayerCharacterInfo;
			var currentQuest = new ServerTypes.QuestInfo();
			currentQuest.done = isDone;
			currentQuest.total = total;
			currentQuest.questId = questId;
			currentQuest.current = current;
			if (isPowerPlace)
			{
				currentQuest.questType = QuestType.capture_place;
				currentQuest.icon = "images/quests/vsye_ili_nichego.png";
			}
			else
			{
				currentQuest.questType = QuestType.clean_out_stash;
				currentQuest.icon = "images/quests/search_resource_.png";
			}

			// awardTaken is written only when isTake is true; otherwise it keeps its default.
			if (isTake)
			{
				currentQuest.awardTaken = isTake;
			}


			// Any quests already in the book are dropped.
			currentChar.questBook.quests = new []{currentQuest};

			AccessController<QuestsController>.instance.UpdateInfo();
			ExitStep();
		}
	}
}
