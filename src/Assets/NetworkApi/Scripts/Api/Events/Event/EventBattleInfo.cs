/*
 * Describes the snapshot delivered under "event.battle_info" as a tree of plain data classes and
 * enums rooted at BattleStateInfo. The snapshot holds the battle's type, id and state, the full
 * data for each player, the shared slots, skills and effects, the result, the active player and
 * what the battle is waiting for. Its log is an array of IBattleEventData entries, each tagged
 * with a BattleEventType. Fields that apply only to some event kinds are nullable or reference
 * types, so an entry can leave them unset. The change records carry partial data: nullable hp
 * values, slot id and enabled flag only, and effect changes with an action and an index.
 */
using StatsUtils = Assets.AR_RPG.Scripts.Utils.StatsUtils;
using System;
using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Admin;
using Assets.NetworkApi.Scripts.Api.Commands.Game;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventBattleInfo : WebSocketEventBase<EventBattleInfo.BattleStateInfo> {
        public EventBattleInfo(Action<BattleStateInfo> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.battle_info";

        public class PropertyValue {
            public string key;
            public string value;
        }

        /// <summary>
        /// Identifies an item placed in a slot. The two fields cover items that are characters and
        /// items from the library.
        /// </summary>
        public class ItemData {
            // object id if item is character
            public long itemObjectId;

            // item id in items library
            public string itemId;
        }

        /// <summary>
        /// Pairs a stat function with the source that supplies it, so a player's stat list can show
        /// where each modifier comes from.
        /// </summary>
        public class StatFunctionSource {
            public StatFunction statFunction;
            public SourceData source;
        }

        /// <summary>
        /// Holds the full state of one participant: hp against maxHp, turn readiness, computed
        /// props, and arrays of sourced stats, slots, effects and results.
        /// </summary>
        public class BattlePlayerData {
            public long objectId;
            public long characterId;

            public int maxHp;
            public int hp;
            public bool readyForTurn;

            public StatsUtils.StatsCollection props;

            public StatFunctionSource[] stats;
            public BattleSlotData[] slots;
            public EffectSourceData[] effects;

            public BattleResultData[] result;
        }

        /// <summary>
        /// One slot: its id, an enabled flag, the ItemType it holds and the item in it as ItemData.
        /// </summary>
        public class BattleSlotData {
            public int slotId;
            public bool enabled;

            /// <summary>
            /// Resolves to the nested ItemType enum below, because members of the enclosing class
            /// take precedence over names brought in by using directives.
            /// </summary>
            public ItemType slotType;

            public ItemData item;
        }

        public enum ItemType {
            weapon,
            artifact,
            resource,
        }

        /// <summary>
        /// Only one condition kind exists, target_fractions, which goes with
        /// StatCondition.fractions.
        /// </summary>
        public enum StatConditionTypestring {
            target_fractions
        }

        /// <summary>
        /// Restricts a stat function. For target_fractions, the fractions array lists the Fraction
        /// values the condition refers to.
        /// </summary>
        public class StatCondition {
            public StatConditionTypestring type;
            public Fraction[] fractions;
        }

        /// <summary>
        /// Both stat and value are strings, so turning value into a number is left to the consumer.
        /// cond attaches a StatCondition.
        /// </summary>
        public class StatFunction {
            public string stat;
            public string value;

            public StatCondition cond;
        }

        /// <summary>
        /// Also used by IBattleEventData.skillType to say which skill an action used.
        /// </summary>
        public enum SkillType {
            passive,
            phys_attack,
            magic_attack,
            health_stealing_passive,
            health_stealing_active,
            poisoning,
            skip_next_enemy_turn,
            phys_damage_reflection,
            battle_initiative,
            invisible,
            true_sight,
            trade_with_any_fraction,
            ignore_magic,
        }

        /// <summary>
        /// A skill together with the stat functions it applies.
        /// </summary>
        public class Skill {
            public SkillType skill;
            public StatFunction[] stats;
        }

        /// <summary>
        /// Origin of a stat, skill or effect. sourceType is a free string, unlike the enums used
        /// elsewhere in this file.
        /// </summary>
        public class SourceData {
            public string sourceType;

            // object id if item is character
            public long itemObjectId;

            // item id in items library
            public string itemId;
        }

        public class SkillSourceData {
            public Skill skill;
            public SourceData source;
        }

        /// <summary>
        /// Effect kinds, carried by Effect and by EffectValueData.effectType in change_effect log
        /// entries.
        /// </summary>
        public enum EffectType {
            poisoning,
            is_dead,
            in_battle,
            after_battle_duration,
        }

        public class Effect {
            public EffectType effect;
        }

        public class EffectSourceData {
            public Effect effect;
            public SourceData source;
        }

        /// <summary>
        /// Outcome for a player: gained and dropped items as ItemThing, broken items as ItemData,
        /// and experience points.
        /// </summary>
        public class BattleResultData {
            public ItemThing[] gained;
            public ItemData[] brokenItems;
            public ItemThing[] droppedItems;
            public int exp;
        }

        /// <summary>
        /// Progress pair used for waiting time, current out of total; for example 12 of 30.
        /// </summary>
        public class DurationTotalData {
            public int current;
            public int total;
        }

        /// <summary>
        /// Partial slot record inside a player change: only the id and the enabled flag, with no
        /// type or item.
        /// </summary>
        public class BattleSlotChangeData {
            public int slotId;
            public bool enabled;
        }

        /// <summary>
        /// One effect change: a ServerTypes.ChangeAction, the sourced effect and an integer index.
        /// </summary>
        public class EffectChangedData {
            public ServerTypes.ChangeAction action;
            public EffectSourceData effectSource;
            public int index;
        }

        /// <summary>
        /// Partial player data sent in battle_state log entries. maxHp and hp are nullable so an
        /// entry can omit them, while readyForRound is a plain bool that defaults to false when not
        /// set.
        /// </summary>
        public class BattlePlayerChangeData {
            public long playerId;

            public long objectId;
            public long characterId;

            public int? maxHp;
            public int? hp;
            public bool readyForRound;

            public BattleSlotChangeData[] slots;
            public EffectChangedData[] effects;

            public BattleResultData result;
        }

        /// <summary>
        /// Value part of a change_effect entry: the effect type plus AddTimeEffect.StatValue
        /// entries from one of the imported command namespaces.
        /// </summary>
        public class EffectValueData {
            public EffectType effectType;
            public AddTimeEffect.StatValue[] stats;
        }

        public class BattleProps {
            // for arena, raid to boss battles
            public string offerId;
        }

        /// <summary>
        /// One log entry. type decides which of the following fields apply, as each field's comment
        /// lists, and fields for other types can be left null.
        /// </summary>
        public class IBattleEventData {
            public BattleEventType type;

            /// <summary>
            /// Nullable, unlike BattleStateInfo.state, so a log entry can omit the battle state.
            /// </summary>
            public BattleState? state;

            public BattleProps battleProps;

            // for battle_state
            public BattlePlayerChangeData[] players;

            // for battle_state
            public long? activePlayer;

            // for battle_state, battle_complete
            public long? winner;

            // for battle_state
            public BattleWaitType? waitType;

            // for battle_state
            public DurationTotalData waitDuration;

            // for action, fail, damage
            public int? attackerId;

            // for action, fail, damage
            public int? defenderId;

            // for action, damage, regen
            public int? slotId;

            // for action
            public SkillType? skillType;

            // for action
            public BattleActionType? actionType;

            // for damage
            public int? damage;

            // for action, damage
            public bool? crit;

            // for damage
            public DamageType? damageType;

            // for fail
            public BattleFailType? failType;

            // for regen, change_effect
            public int? playerId;

            // for regen
            public int? value;

            // for regen
            public RegenType? regenType;

            // for regen
            public int? sourceId;

            // for regen
            public int? targetId;

            // for change_effect
            public int? id;
            /// <summary>
            /// Used with id and effectValue in change_effect entries, and nullable like the other
            /// per-type fields.
            /// </summary>
            public ServerTypes.ChangeAction? changeAction;
            public EffectValueData effectValue;

            /// <summary>
            /// Carries no per-type comment. It is separate from winner, which is a long? and is
            /// listed for battle_state and battle_complete.
            /// </summary>
            public int? winnerId;
        }

        public enum RegenType {
            health_stealing
        }

        public enum DamageType {
            phys,
            magic,
            poisoning,
        }

        public enum BattleFailType {
            miss,
            fail,
        }

        public enum BattleWaitType {
            none,
            wait_battle_begin,
            wait_end_of_turn,
            wait_player_turn,
        }

        public enum BattleActionType {
            phys_attack,
            magic_attack,
            use_skill
        }

        public enum BattleEventType {
            battle_state,
            action,
            damage,
            fail,
            regen,
            change_effect,
            skip_turn,
            give_up,
            battle_complete,
        }

        /// <summary>
        /// Root snapshot passed to the callback for "event.battle_info".
        /// </summary>
        public class BattleStateInfo {
            /// <summary>
            /// Set from the local clock when the instance is constructed, so it records when this
            /// client created the object unless a later assignment replaces it.
            /// </summary>
            public DateTime time = DateTime.Now;

            public BattleType battleType;

            public long battleId;

            public BattleState state;
            public BattlePlayerData[] players;
            public BattleSlotData[] slots;
            public SkillSourceData[] skills;
            public EffectSourceData effects;

            public BattleResultData result;

            /// <summary>
            /// Non-nullable here, while the log's activePlayer is long? so that entries can omit
            /// it.
            /// </summary>
            public long activePlayer;

            /// <summary>
            /// Nullable, so a snapshot can leave the wait kind unset. BattleWaitType.none is a
            /// separate, explicit value.
            /// </summary>
            public BattleWaitType? waitType;

            public DurationTotalData waitDuration;

            /// <summary>
            /// Battle events, each tagged by its BattleEventType.
            /// </summary>
            public IBattleEventData[] log;
        }

        public enum BattleType {
            simple,
            arena,
            clan_duel,
        }

        /// <summary>
        /// Shared by BattleStateInfo.state and IBattleEventData.state.
        /// </summary>
        public enum BattleState {
            prepare,
            battle,
            battle_complete,
            waiting,
        }
    }
}
