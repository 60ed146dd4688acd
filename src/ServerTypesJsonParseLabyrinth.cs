/*
 * Labyrinth and arena data. LabyrinthUpdate has one member per update kind. LabyrinthData flattens
 * those kinds into one object, with type naming which kind it holds and the fields of the other
 * kinds left at their defaults.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using System;
using UnityEngine;

public static partial class ServerTypes
{
    public class ArenaOfferData
    {
        public string offerId;
        public int rate;
        public CharShortInfo owner;
        public long created;
    }

    public class LabyrinthGetListData
    {
        public int level;
        public string templateId;
        public ItemCountInfo[] entranceFee;

        public int monsterCount;
        public long duration;
        public bool visited;
    }

    /// <summary>
    /// Marked Serializable, so the .NET and Unity serializers accept it.
    /// </summary>
    [Serializable]
    public class LabyrinthData
    {
        public LabyrinthUpdateType type;
        public int id;
        public int level;
        public string templateId; // map3d id

        public long characterId;
        public DurationTotalData timeout; // currentTime in seconds / maxTime
        public ChestData[] chests;
        public MonsterLevel[] monsters;

        /// <summary>
        /// Local time when the object was created, which is when the data was parsed unless the
        /// JSON sets it.
        /// </summary>
        public DateTime dateTimeSet = DateTime.Now;


        public long chestId;
        /// <summary>
        /// These nullable fields stay null when the JSON lacks them, for example in a created or
        /// monster update.
        /// </summary>
        public bool? locked;
        public bool? opened;

        public long monsterId;
        public bool? dead;

        //close
        public bool? closed;

        //state
        public bool? gateOpened; // ко входу открыт
        public bool? haveGateKey; // личный ключ добавлен
    }
    
    public class MonsterLevel
    {
        public int id;
        public int level;
        public string sex;
        public bool dead;
    }

    public class ChestData
    {
        public long id;
        public string templateId;
        public bool locked;
        public ItemCountInfo[] itemsToUnlock;
        public bool opened;
    }

    public class DurationTotalData
    {
        public int current;
        public int total;
    }

    public class ChestUpdate
    {
        public int chestId;
        public bool? locked;
        public bool? opened;
    }
    
    public class MonsterUpdate
    {
        public long monsterId;
        public bool? dead;
    }
    
    /// <summary>
    /// Has no fields, so a closed update carries nothing beyond its presence.
    /// </summary>
    public class LabyrinthClosed
    {
        
    }
    
    public class LabyrinthUpdateState
    {
        public bool? gateOpened; // ко входу открыт
        public bool? haveGateKey; // личный ключ добавлен
    }

    public class LabyrinthUpdate
    {
        public LabyrinthData created;
        public ChestUpdate chest;
        public MonsterUpdate monster;
        public LabyrinthClosed closed;
        public LabyrinthUpdateState state;
    }

    /// <summary>
    /// none comes last, so default(LabyrinthUpdateType) and a missing type read as created, not
    /// none.
    /// </summary>
    public enum LabyrinthUpdateType
    {
        created,
        chest,
        monster,
        closed,
        state,
        none,
    }
}
