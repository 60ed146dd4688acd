/*
 * StatsCollection works as a non-generic IList. Reads go to the list that GetStats returns. Writes
 * go through UpdateState, keyed by each Stat's own name. Count and Clear work on dictStats
 * directly. Lookup, insertion and removal by item or position all throw NotSupportedException.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.AR_RPG.Scripts.Utils.StatsUtils
{
    /// <summary>
    /// The list shape through which LitJson reads and writes stats as
    /// [{"stat":"level","value":"5"}]: each Stat added updates its value by name.
    /// </summary>
    public partial class StatsCollection : IList
    {
        public Stat this[int index]
        {
            get { return GetStats()[index]; }
            // The index is not used, so setting this[0] writes value.value under value.stat, not
            // under whatever stat sits at position 0.
            set { UpdateState(value.stat, value.value); }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // The cast throws InvalidCastException for any value that is not a Stat.
            set { this[index] = (Stat)value; }
        }

        public int Count { get { return dictStats.Count; } }

        public int Add(object value)
        {
            // A non-Stat value throws InvalidCastException here before anything is stored.
            var stat = (Stat)value;
            UpdateState(stat.stat, stat.value);
            return Count - 1;
        }

        public void Clear()
        {
            dictStats.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return GetStats().GetEnumerator();
        }

        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        bool IList.Contains(object value) { throw new NotSupportedException(); }
        int IList.IndexOf(object value) { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
        void ICollection.CopyTo(Array array, int index) { GetStats().CopyTo(array, index); }
    }
}
