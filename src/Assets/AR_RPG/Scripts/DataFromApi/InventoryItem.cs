/*
 * Holds one inventory entry: item id, object id, count, slot, optional duration, use count and a
 * hide flag.
 */
using System;
using Newtonsoft.Json;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    [System.Serializable]
    public class InventoryItem
    {
        public string itemId;
        public long objectId;

        public int count;
        public int slot;
        public long? duration;
        public bool dontShow;
        /// <summary>
        /// Stays -1 unless the data sets it.
        /// </summary>
        public int useCount = -1;


        
        /// <summary>
        /// Set to the local time at which the object is constructed.
        /// </summary>
        public DateTime dataTime = DateTime.Now;

        public override string ToString()
        {
            return itemId;
        }
    }
}
