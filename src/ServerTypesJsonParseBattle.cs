/*
 * Battle snapshot types. BattleSnap derives from BaseReply, so TryCreateReplyFromJson can fill
 * both its error fields and its battle data. It holds the fighters with their equipment and stats,
 * a log of attack and death steps, the winner, and loot results.
 */
using StatsUtils = Assets.AR_RPG.Scripts.Utils.StatsUtils;
using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;
using UnityEngine;

public static partial class ServerTypes
{
    public class BattleSnap : BaseReply
    {
        public long battleId;
        public long timestamp;
        public CharacterSnap[] fighters;
        public long attackerId;
        public long defenderId;
        public FighterDeathMessage[] log;
        public long winnerId;
        public BattleResultSnap[] result;
    }

    public class CharacterSnap
    {
        public long characterId;
        public EquippedItemSnap[] equip;
        public StatsUtils.StatsCollection stats;
    }

    public class FighterDeathMessage
    {
        public long attacker;
        public long defender;
        public MagicHit magicHit;
        public PhysHit physHit;
        public TypeAttack type;
        public int fighter;
        /// <summary>
        /// Stays -1 unless the JSON sets itemSlot.
        /// </summary>
        public int itemSlot = -1;
    }
    public class BattleResultSnap
    {
        public LootSnap loss;
        public LootSnap gain;
    }
    
    /// <summary>
    /// magic_attack comes first, so it is the value of default(TypeAttack).
    /// </summary>
    public enum TypeAttack
    {
        magic_attack,
        phys_attack,
        fighter_death
    }
    
    public class PhysHit
    {
        public int damage;
        public bool miss;
        public bool fail;
    }
    
    public class MagicHit
    {
        public int damage;
        public bool miss;
        public bool fail;
    }

    public class EquippedItemSnap
    {
        public int slot;
        public string itemId;
    }
}
