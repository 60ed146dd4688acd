/*
 * Holds an item template's details: cost, icon, level, name, duration, use count, flags, fraction,
 * skills, and attack and defend stat lists.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using System;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class Duration
    {

        public TimeSpan timeSpan;
    }

    /// <summary>
    /// One stat entry with a condition, an order, a stat name and a value, all held as text except
    /// order.
    /// </summary>
    public class AttackStats
    {
        public string cond;
        public int order;
        public string stat;
        public string value;
    }

    public class ThingDetails
    {
        public string id;
        public ThingTypes.Type type;
        /// <summary>
        /// cost, level and fraction are nullable and stay null when the data has no value for them.
        /// </summary>
        public int? cost;
        public string icon;

        public bool dontShow;
        public bool dontBuy;
        public Duration duration;
        public int? level;
        public string name;

        public AttackStats[] attackStats;
        public AttackStats[] defendStats;

        public GameEnums.Fraction? fraction;
        public int useCount;

        public bool groupCreation;
        public bool destroyOnDeath;

        public EventBattleInfo.Skill[] skills;

        /// <summary>
        /// Ignored by LitJson's mapper, so it can only be set in code.
        /// </summary>
        [LitJson.JsonIgnore]
        public int? customSortInWorkShop;
    }
}
