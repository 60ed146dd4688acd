/*
 * A tutorial step that plays one scripted attack by passing locally built battle events straight
 * to BattleController. SendEvent always sends an action event first and then either a miss event
 * or a damage event. EnterStep finishes the step as soon as these are sent.
 */
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
    [CreateAssetMenu]
    public class TSAttackSlotTo : TutorialStepBase
    {
        /// <summary>
        /// Copied into every event this step sends.
        /// </summary>
        public int slotId;
        /// <summary>
        /// Chooses attackerId: 0 when true, 1 otherwise, in every event.
        /// </summary>
        public bool isPlayer;

        /// <summary>
        /// Used only when isMiss is false.
        /// </summary>
        public int damageCount;
        public bool isMiss;
        /// <summary>
        /// Selects magic or physical types in the action and miss events; the damage event carries
        /// no skill type.
        /// </summary>
        public bool isMagic;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            SendEvent();

            ExitStep();
        }

        public void SendEvent()
        {
            // The action event always precedes its outcome event.
            SendAction();
            if (isMiss)
            {
                SendActionMiss();
            }
            else
            {
                SendDamage();
            }
        }

        private void SendActionMiss()
        {
            var child = new EventBattleInfo.IBattleEventData();
            var rootChild = new EventBattleEvent.BattleEvent();
            rootChild.action = child;

            child.attackerId = isPlayer ? 0 : 1;
            child.slotId = slotId;
            child.skillType = isMagic
                ? EventBattleInfo.SkillType.magic_attack
                : EventBattleInfo.SkillType.phys_attack;
            // Sent as a fail event of type miss, carrying the same skill type the action event
            // used.
            child.failType = EventBattleInfo.BattleFailType.miss;

            child.type = EventBattleInfo.BattleEventType.fail;
            AccessController<BattleController>.instance.OnEventBattleEvent(rootChild);
        }

        private void SendAction()
        {
            var child = new EventBattleInfo.IBattleEventData();
            var rootChild = new EventBattleEvent.BattleEvent();
            rootChild.action = child;

            child.attackerId = isPlayer ? 0 : 1;
            child.slotId = slotId;
            if (isMagic)
            {
                child.skillType = EventBattleInfo.SkillType.magic_attack;
                child.actionType = EventBattleInfo.BattleActionType.magic_attack;
            }
            else
            {
                child.skillType = EventBattleInfo.SkillType.phys_attack;
                child.actionType = EventBattleInfo.BattleActionType.phys_attack;
            }

            child.type = EventBattleInfo.BattleEventType.action;
            AccessController<BattleController>.instance.OnEventBattleEvent(rootChild);
        }

        private void SendDamage()
        {
            var child = new EventBattleInfo.IBattleEventData();
            var rootChild = new EventBattleEvent.BattleEvent();
            rootChild.action = child;

            child.attackerId = isPlayer ? 0 : 1;
            child.slotId = slotId;

            // damageCount is passed on unchanged; this step does not check its value.
            child.damage = damageCount;
            child.type = EventBattleInfo.BattleEventType.damage;
            AccessController<BattleController>.instance.OnEventBattleEvent(rootChild);
        }
    }
}
