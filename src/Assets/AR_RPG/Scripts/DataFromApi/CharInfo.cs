/*
 * Holds a character's data as a reply type. It includes position, stats, timed effects, inventory,
 * trade offers, achievements, quest book, labyrinth data and captured place count, along with
 * flags for ownership and a tutorial marker.
 */
using StatsUtils = Assets.AR_RPG.Scripts.Utils.StatsUtils;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class CharInfo : BaseReply
    {
        public class OfferItem
        {
            public string itemId;
            public int useCount;
            public int count;
        }

        /// <summary>
        /// Pairs an offered item, with its count and use count, and a counterOffer item under one
        /// offerId.
        /// </summary>
        public class OfferInfo
        {
            public long offerId;
            public OfferItem offerItem;
            public ServerTypes.ShortItemInfo counterOffer;
        }

        public long objectId;
        public long characterId;
        public ServerTypes.GeoPosition position;
        public StatsUtils.StatsCollection stats;
        public ServerTypes.TimedEffectInfo[] timedEffects;
        public ServerTypes.CharInventoryInfo inventory;
        public OfferInfo[] tradeOffers;
        public ServerTypes.AchievementInfo[] achievements;
        public ServerTypes.QuestBookInfo questBook;
        public ServerTypes.LabyrinthData labyrinth;
        public int placesCaptured;
        public bool my;

        public bool isShowTuttorialMarker;

        /// <summary>
        /// Marked with LitJson's JsonIgnore, so LitJson's mapper leaves this flag out.
        /// </summary>
        [JsonIgnore]
        public bool isLost;

    }
}
