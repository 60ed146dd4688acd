/*
 * Waits for the player's CleanOut command, answers it locally with a CleanOut.Reply carrying
 * goldCount gold, and then ends the step. While it waits, the step is the LocalHookServer listener
 * for outgoing commands, and it unregisters itself on the match.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.Utils;
    using Assets.NetworkApi.Scripts.Api.Commands.Game;
    using UnityEngine;
    using CleanOutNetwork = Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut;
    using CleanOutReply = Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply;

    public class TSWaitStashClearOut : TutorialStepBase, LocalHookServer.IHookCommand
    {
        /// <summary>
        /// Gold put in the local reply; 8 unless it is set in the inspector.
        /// </summary>
        public int goldCount = 8;

        private string nameMethod;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            CleanOutNetwork request = new CleanOutNetwork();
            nameMethod = request.GetUrlPrefixPublic();

            AccessController<LocalHookServer>.instance.HookCommandToServerListener = this;
        }

        public bool OnHookCommandToServer(long id, string nameMethod, string json)
        {
            Debug.Log(nameMethod + " - " + this.nameMethod);
            // Matches when the incoming name is a substring of the stored CleanOut prefix; other
            // commands get true and leave the step waiting.
            if (this.nameMethod.Contains(nameMethod))
            {
                var cleanOutReply = new CleanOutReply();
                cleanOutReply.gold = this.goldCount;

                AccessController<LocalHookServer>.instance.SendReply(id, cleanOutReply);


                AccessController<LocalHookServer>.instance.HookCommandToServerListener = null;
                ExitStep();
                return false;
            }
            return true;
        }
    }
}
