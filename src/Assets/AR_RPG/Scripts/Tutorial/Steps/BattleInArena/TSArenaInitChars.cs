/*
 * A tutorial step asset that starts an arena battle locally from a JSON battle state. It puts the
 * active character and its stats into player index 0, optionally gives that player its faction's
 * base item, hands the state to ArenaMain and then finishes the step at once.
 */
using System.Linq;
using Assets.AR_RPG.Scripts.Arena;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using LitJson;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
    [CreateAssetMenu]
    public class TSArenaInitChars : TutorialStepBase
    {
        public ArenaMain arenaMain;
        public TextAsset jsonInitBattleInfo;

        public bool addBaseThingFraction;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            var battleStateInfo = JsonMapper.ToObject<EventBattleInfo.BattleStateInfo>(jsonInitBattleInfo.text);
            // Index 0 is overwritten with the local character; any character id and props in the
            // JSON for that player are replaced.
            battleStateInfo.players[0].characterId = GlobalGameInfo.activeCharacterId;
            battleStateInfo.players[0].props = GlobalGameInfo.currentPlayerCharacterInfo.stats;

            SetBaseThing(battleStateInfo);

            arenaMain.StartFromTutorial(battleStateInfo);

            ExitStep();
        }

        /// <summary>
        /// Устанавливает предмет фракции в бой
        /// </summary>
        private void SetBaseThing(EventBattleInfo.BattleStateInfo battleInfo)
        {
            if (addBaseThingFraction)
            {
                var splots = battleInfo.players[0].slots;
                // Only the slot with slotId 0 receives the item. If there is no such slot, or the
                // faction has no entry in dictFractionsInfo, the battle state is left unchanged.
                var slot = splots.FirstOrDefault((x) => x.slotId == 0);
                if (slot != null)
                {
                    var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
                    var fractionId = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");
                    FractionJsonInfo info;
                    if (GameResources.dictFractionsInfo.TryGetValue(fractionId, out info))
                    {
                        // A new ItemData replaces whatever item the JSON put in that slot.
                        slot.item = new EventBattleInfo.ItemData();
                        slot.item.itemId = info.baseItemId;
                    }
                }
            }
        }
    }
}
