/*
 * In-memory cache of downloaded bytes keyed by the MD5 of each url. Every tile is stored twice: in
 * dictionaryMemory by hash for lookup and in sortList by creation ticks for age order, and size
 * tracks the total byte count. SaveItem evicts the oldest half through RemoveOld when size already
 * exceeds maxSize, then adds the tile if its hash is new; LoadItem hands a hit to the receiver
 * synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources {
    /// <summary>
    /// Чаше в памяти
    /// </summary>
    public class MemoryLoaderResource : ILoaderResource
    {
        public float maxSize;
        public float size;
        class MemoryTile
        {
            public byte[] bytes;
            public long timeCreate;
            public string hashString;
        }

        /// <summary>
        /// Never reports equality, so tiles created in the same tick can share a key in the
        /// SortedList, with the newer placed after; key lookups then never match, which is why
        /// eviction removes by index.
        /// </summary>
        public class DuplicateKeyComparer<TKey> : IComparer<TKey> where TKey : System.IComparable
        {
            #region IComparer<TKey> Members

            public int Compare(TKey x, TKey y)
            {
                int result = x.CompareTo(y);

                if (result == 0)
                {
                    return 1;
                }

                return result;
            }

            #endregion
        }
        SortedDictionary<string, MemoryTile> dictionaryMemory = new SortedDictionary<string, MemoryTile>();
        SortedList<long, MemoryTile> sortList = new SortedList<long, MemoryTile>(new DuplicateKeyComparer<long>());

        public override void UpdateChache(string url, byte[] bytes) {
            SaveItem(url, bytes);
        }

        public override void SaveItem(string url, byte[] bytes)
        {
            // The check runs before adding, so size may pass maxSize: with maxSize 100 and size
            // 90, saving 50 bytes gives 140 and only the next save evicts.
            if (size>maxSize)
            {
                Debug.Log("RemoveOld");
                RemoveOld();
            }

            string hash=GetHashString(url);
            // An existing hash keeps its old bytes and size is unchanged.
            if (dictionaryMemory.ContainsKey(hash)==false)
            {
                size += bytes.Length;
                MemoryTile memoryTile= new MemoryTile();
                memoryTile.bytes = bytes;
                memoryTile.timeCreate = DateTime.Now.Ticks;
                memoryTile.hashString = hash;
                dictionaryMemory.Add(hash,memoryTile);
                sortList.Add(memoryTile.timeCreate, memoryTile);
            }
        }

        public override bool LoadItem(string url, IChacheLoadDone chacheLoadDone)
        {
            MemoryTile memoryTile = null;
            if (dictionaryMemory.TryGetValue(GetHashString(url), out memoryTile))
            {
                // A hit with a null receiver returns false, so the chain moves on to the next
                // loader.
                if (chacheLoadDone != null)
                {
                    chacheLoadDone.OnEndLoad(true, memoryTile.bytes,url);
                    return true;
                }
            }
            return false;
        }

        public override bool RemoveTask(string url, IChacheLoadDone chacheLoadDone)
        {
            return false;
        }

        string GetHashString(string url)
        {
            string hash = Md5Utils.Md5Sum(url);
            return hash;
        }

        public override float GetChacheSize() {
            return size;
        }

        public override void Clear()
        {

            dictionaryMemory.Clear();
            sortList.Clear();
            size = 0;
        }

        public override bool RemoveOld()
        {
            if (sortList.Count <=0)
            {
                return false;
            }
            // Five tiles remove two; a single tile removes none, yet true is returned.
            int remCount = (int) (sortList.Count*0.5f);
            for (int i = 0; i < remCount; i++)
            {
                var tile= sortList.First();
                size -= tile.Value.bytes.Length;
                tile.Value.bytes = null;
                dictionaryMemory.Remove(tile.Value.hashString);
                sortList.RemoveAt(0);
            }
            return true;
        }

        private  int dictCount;
        private  int sortCount;

        void Update()
        {
            dictCount = dictionaryMemory.Count;
            sortCount = sortList.Count;
        }
    }
}
