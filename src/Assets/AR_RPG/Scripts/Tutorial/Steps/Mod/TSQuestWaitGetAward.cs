using System;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Inventory;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	/// <summary>
	/// Catches the take-award request locally and answers it with a fixed amount of gold instead of
	/// sending it to the server.
	/// </summary>
	public class TSQuestWaitGetAward : TutorialStepBase, LocalHookServer.IHookCommand
	{
		public int goldCount = 8;
		private string nameMethod;


		public override void EnterStep(TutorialSteps learningSteps)
		{
			var request = new QuestsTakeAward();
			nameMethod = request.GetUrlPrefixPublic();

			AccessController<LocalHookServer>.instance.HookCommandToServerListener = this;
		}

		/// <summary>
		/// Если реализация вернет false, команда не будет отправлена на сервер
		/// </summary>
		public bool OnHookCommandToServer(long id, string nameMethod, string json)
		{
			Debug.Log(nameMethod + " - " + this.nameMethod);
			// Only the award request is caught; any other command gets the empty local result.
			if (this.nameMethod.Contains(nameMethod))
			{
				var reply = new QuestsTakeAward.Reply();
				reply.gold = goldCount;
				AccessController<LocalHookServer>.instance.SendReply(id, reply);

				// Removed after one reply, so later requests all get the empty local result.
				AccessController<LocalHookServer>.instance.HookCommandToServerListener = null;
				ExitStep();

				return false;
			}



			return true;
		}
	}
}
