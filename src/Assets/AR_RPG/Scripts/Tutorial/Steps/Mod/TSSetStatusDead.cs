/*
 * Puts the player character into or out of the dead state by feeding two events to the local hook
 * server as if they came from the game server: a stat update for is_dead and a timed effect
 * change. setLive picks the direction. False sends is_dead "true" and adds the effect, while true
 * sends "false" and removes it. Both events target the current player character's objectId, and
 * the step ends right after sending them.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.DataFromApi;
    using Assets.AR_RPG.Scripts.Utils;
    using Assets.AR_RPG.Scripts.Utils.StatsUtils;
    using Assets.NetworkApi.Scripts.Api.Events.Event;
    using static Assets.NetworkApi.Scripts.Api.Events.Event.EventUpdateTimedEffect;

    public class TSSetStatusDead : TutorialStepBase
    {
        /// <summary>
        /// Length of the timed effect, written to both its duration and its total.
        /// </summary>
        public float timeDeath;
        public float effectId;
        public bool setLive;

        private void SetStatDead()
        {
            Stat statDead = new Stat();
            statDead.stat = "is_dead";
            if (setLive)
            {
                statDead.value = "false";
            }
            else
            {
                statDead.value = "true";
            }

            EventUpdateStat.EventReply reply = new EventUpdateStat.EventReply();
            reply.objectId = GlobalGameInfo.currentPlayerCharacterInfo.objectId;
            reply.stats = new StatsCollection(new Stat[] { statDead });

            AccessController<LocalHookServer>.instance.SendWebEvent(reply, "event.update_stat");
        }

        private void UpdateTimeEffect()
        {
            Stat statDead = new Stat();
            statDead.stat = "is_dead";
            statDead.value = "true";

            ServerTypes.TimedEffectInfo timeEffect = new ServerTypes.TimedEffectInfo();
            timeEffect.effectId = 100L;
            timeEffect.duration = this.timeDeath;
            timeEffect.total = this.timeDeath;
            // The attached stat is "true" whether the effect is added or removed; only the action
            // set below changes.
            timeEffect.statValue = statDead;

            UpdateTimedEffectEvent ev = new UpdateTimedEffectEvent();
            if (setLive)
            {
                ev.action = ServerTypes.ChangeAction.remove;
            }
            else
            {
                ev.action = ServerTypes.ChangeAction.add;
            }

            ev.objectId = GlobalGameInfo.currentPlayerCharacterInfo.objectId;
            ev.effect = timeEffect;

            AccessController<LocalHookServer>.instance.SendWebEvent(ev, "event.update_timed_effect");
        }

        public override void EnterStep(TutorialSteps learningSteps)
        {
            // The stat goes first, then the effect, and the step ends within this same call.
            SetStatDead();
            UpdateTimeEffect();
            ExitStep();
        }
    }
}
