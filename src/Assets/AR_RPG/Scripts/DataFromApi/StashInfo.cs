/*
 * Holds a stash's id, position, name and subtype, its nullable visit and refresh times, and a
 * creation timestamp.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;
using System;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class StashInfo
    {
        public enum StashType
        {
            stash_all_items,
            stash_forest,
            stash_cave,
            stash_rift
        }

        public long objectId;
        public ServerTypes.GeoPosition position;
        public string name;

        public StashType subType;

        /// <summary>
        /// Each of these stays null when the data gives no value.
        /// </summary>
        public double? visitedAt;
        public double? refreshAt;
        public double? refreshVia;

        [JsonIgnore]        public bool isLost;
        /// <summary>
        /// Set to the local time at which the object is constructed.
        /// </summary>
        public DateTime now = DateTime.Now;
    }
}
