/*
 * Intercepts the player's outgoing Attack command and answers it locally with a battle state
 * loaded from a JSON asset, then ends. On entry the step registers itself as the LocalHookServer
 * command listener, and it unregisters on the matching command.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.Utils;
    using Assets.NetworkApi.Scripts.Api.Commands.Game;
    using Assets.NetworkApi.Scripts.Api.Events.Event;
    using LitJson;
    using UnityEngine;

    public class TSWaitAttackToBot : TutorialStepBase, LocalHookServer.IHookCommand
    {
        public TextAsset attackJsonFirstBot;

        private string nameMethod;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            Attack attack = new Attack();
            // Stored so the Attack command can be recognised among all hooked commands.
            nameMethod = attack.GetUrlPrefixPublic();

            AccessController<LocalHookServer>.instance.HookCommandToServerListener = this;

            base.EnterStep(learningSteps);
        }

        public bool OnHookCommandToServer(long id, string nameMethod, string json)
        {
            // Matches when the stored prefix contains the incoming method name as a substring.
            if (this.nameMethod.Contains(nameMethod))
            {
                var attackInfoForReply = JsonMapper.ToObject<EventBattleInfo.BattleStateInfo>(attackJsonFirstBot.text);
                // The first player in the canned battle is rewritten to be the current character,
                // with its live stats as props.
                attackInfoForReply.players[0].characterId = GlobalGameInfo.activeCharacterId;
                attackInfoForReply.players[0].props = GlobalGameInfo.currentPlayerCharacterInfo.stats;

                Utils.AccessController<LocalHookServer>.instance.SendWebEvent(attackInfoForReply, "event.battle_info");

                AccessController<LocalHookServer>.instance.HookCommandToServerListener = null;
                ExitStep();
                return true;
            }
            return true;
        }
    }
}
