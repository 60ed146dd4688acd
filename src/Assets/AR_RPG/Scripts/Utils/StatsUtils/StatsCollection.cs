/*
 * Stores named stats as raw strings and converts them on request into nullable numbers, booleans,
 * strings or enums. Values come in from Stat arrays or from other collections, and a later value
 * for a name replaces the earlier one. Each typed getter returns null when the name is absent or
 * the text does not parse, rather than throwing.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using System.Linq;
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.StatsUtils
{
    public partial class StatsCollection
    {
        /// <summary>
        /// Maps each stat name to its unparsed value; conversion happens only when a value is read.
        /// </summary>
        private Dictionary<string, string> dictStats;

        public StatsCollection()
        {
            this.dictStats = new Dictionary<string, string>();
        }

        public StatsCollection(Stat[] stats)
        {
            this.dictStats = new Dictionary<string, string>();
            this.UpdateStates(stats);
        }

        /// <summary>
        /// Remove followed by Add makes this an overwrite, so the newest value for a name wins.
        /// </summary>
        public void UpdateState(string statName, string value)
        {
            if (this.dictStats.ContainsKey(statName))
            {
                this.dictStats.Remove(statName);
            }
            this.dictStats.Add(statName, value);
        }

        public int? GetInt(string statName)
        {
            if (!this.dictStats.ContainsKey(statName))
            {
                return null;
            }

            int integer = 0;

            // Parses with the current culture. "12" gives 12, while "12.5" or "" give null.
            if(Int32.TryParse(this.dictStats[statName], out integer))
            {
                return integer;
            }

            return null;
        }

        public long? GetLong(string statName)
        {
            if (!this.dictStats.ContainsKey(statName))
            {
                return null;
            }

            long result = 0;

            if (long.TryParse(this.dictStats[statName], out result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// With AllowThousands and the invariant culture, "1,234.5" reads as 1234.5 whatever the
        /// device locale.
        /// </summary>
        public float? GetFloat(string statName)
        {
            if (!this.dictStats.ContainsKey(statName))
            {
                return null;
            }

            float result = 0f;

            // Parsing uses the invariant culture's number format.
            if (float.TryParse(this.dictStats[statName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            return null;
        }

        public bool? GetBool(string statName)
        {
            if (!this.dictStats.ContainsKey(statName))
            {
                return null;
            }

            bool result = false;

            // bool.TryParse accepts "true" or "False" in any letter case. "1" or "yes" give null.
            if (bool.TryParse(this.dictStats[statName], out result))
            {
                return result;
            }

            return null;
        }

        public string GetString(string statName)
        {
            if (!this.dictStats.ContainsKey(statName))
            {
                return null;
            }

            string result = this.dictStats[statName];
            return result;
        }
        /// <summary>
        /// A missing or empty stat logs an error and returns default(T), the enum's zero value. A
        /// name that matches no member, ignoring case, makes Enum.Parse throw.
        /// </summary>
        public T GetEnum<T>(string name) where T : struct,IConvertible
        {
            var stat = GetString(name);

            if(string.IsNullOrEmpty(stat))
            {
                Debug.LogError(string.Format("Dont find enum in stats enum:{0} stat:{1}", typeof(T).Name, name));
                return default(T);
            }

            return (T)Enum.Parse(typeof(T), stat, true);
        }

        /// <summary>
        /// A null array is ignored. If a name repeats in the array, its last value is kept.
        /// </summary>
        public void UpdateStates(Stat[] stats)
        {
            if (stats != null)
            {
                foreach (Stat stat in stats)
                {
                    this.UpdateState(stat.stat, stat.value);
                }
            }
        }

        /// <summary>
        /// Copies every entry of the other collection through its Stat array, overwriting any names
        /// both share.
        /// </summary>
        public void UpdateStates(StatsCollection stats)
        {
            this.UpdateStates(stats.GetStats());
        }

        /// <summary>
        /// Builds a fresh Stat array on each call, with one Stat per stored name.
        /// </summary>
        public Stat[] GetStats()
        {
            return this.dictStats.Select(x => new Stat
            {
                stat = x.Key,
                value = x.Value
            }).ToArray();
        }
    }
}
