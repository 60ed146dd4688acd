/*
 * Plain data types for server replies and events. LitJson fills them by matching JSON keys to
 * field names, so the names must keep matching the server's keys. Nullable fields stay null when
 * their key is absent, which separates "missing" from zero or false. Fields with initializers keep
 * those values unless the JSON sets them.
 */
using System;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;

public static partial class ServerTypes
{
    public class BattleStepLog
    {
        public string type;
        public string value;
        public long attacker;
        public long target;
        public int slot;
        public string attackType;
        public string damageType;
    }
    
    public class GeoPosition
    {
        public double lat;
        public double lon;

        /// <summary>
        /// Copies latitude into lat and longitude into lon.
        /// </summary>
        public static GeoPosition FromMapCoordinates(MapCoordinates pos)
        {
            return new GeoPosition()
            {
                lat = pos.latitude,
                lon = pos.longitude
            };
        }
    }

    public class ItemInfo
    {
        public string itemId;
        public int count;
        public int duration;
        public int useCount; // not empty only in ods response
    }

    public class AchievementInfo
    {
        public string id;
        public int value;
        public int level;
    }


    public class LootSnap
    {
        /// <summary>
        /// Fully qualified, so this is the ItemThing from the Commands.Game namespace.
        /// </summary>
        public Assets.NetworkApi.Scripts.Api.Commands.Game.ItemThing[] items;
        public int gold;
        public int exp;
    }

    public class CharShortInfo
    {
        public long objectId;
        public long characterId;
        public long groupId;
        public GameEnums.Fraction fraction;
        public string sex;
        public string name;
        public string avatarUrl;
        public int level;
    }

    public class OfferInfo
    {
        public long offerId;
        public ItemInfo offerItem;
        public ShortItemInfo counterOffer; // empty if action
    }

    public class TimedEffectInfo
    {
        public long effectId;
        public Stat statValue;
        public float duration;
        public float total;
    }

    public class QuestBookInfo
    {
        public bool activated;
        /// <summary>
        /// Set to local time when the object is constructed, which is when the book is parsed
        /// unless the JSON supplies it.
        /// </summary>
        public DateTime datatime = DateTime.Now;
        public long renewVia; // unix time 
        public QuestInfo[] quests;
    }

    /// <summary>
    /// Every field is nullable, so any key absent from the JSON reads as null rather than zero or
    /// false. The comments group the fields by the quest type that uses them.
    /// </summary>
    public class QuestInfo
    {
        // common fields
        public long? questId;
        public QuestType? questType;
        public bool? done;
        public int? total; // needed count to finish
        public string questTypeId;
        public string icon;
        public int? current; // current progress to finish
        public bool? awardTaken;

        // go_the_distance
        // capture_place
        public GameEnums.Fraction? fraction;

        // clean_out_stash
        public string stashSubType;
    }

    /// <summary>
    /// unknown comes first, so it is the value of default(QuestType).
    /// </summary>
    public enum QuestType
    {
        unknown,
        /// <summary>
        /// 	Квест на убийство чужаков. Статус — количество
        /// </summary>
        kill_fraction,
        /// <summary>
        /// 	Квест на зачистку подземелья. Статус — закрыто
        /// </summary>
        clean_out_stash,
        /// <summary>
        /// 	Захватить место. Статус — количество
        /// </summary>
        capture_place,
        /// <summary>
        /// 	Проехать расстояние. Статус — количество
        /// </summary>
        go_the_distance,
    }

    public class CharInventoryInfo
    {
        public InventoryItem[] items;
    }

    public class ShortItemInfo
    {
        public string itemId;
        public int count;
    }

    public class AccountSlotInfo
    {
        public long objectId;
        public long characterId;
        public int slot;
    }
}
