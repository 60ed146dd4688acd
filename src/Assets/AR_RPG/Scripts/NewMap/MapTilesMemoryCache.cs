/*
 * Keeps tile bytes in memory keyed by "x_y_zoom", tracks a rough size total, and evicts the oldest
 * half once the total passes maxSizeMb. Each tile sits both in a dictionary for lookup and in a
 * list sorted by creation ticks for eviction, and both must change together. The whole set is
 * written to tilesMemoryCache.dat as a flat binary file and read back when the singleton is first
 * used, so cached tiles survive restarts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    /// <summary>
    /// Класс кеширующий данные в памяти
    /// </summary>
    public class MapTilesMemoryCache
    {
        private static MapTilesMemoryCache _instance;

        private class MemoryTile
        {
            public byte[] bytes;
            public long timeCreate;
            public string hashString;
        }
        /// <summary>
        /// Never reports equality, so SortedList accepts entries with the same tick count instead
        /// of throwing on a duplicate key. As a result, lookup or removal by key never matches;
        /// RemoveOld removes by index, which works with it.
        /// </summary>
        public class DuplicateKeyComparer<TKey>
     : IComparer<TKey> where TKey : IComparable
        {
            public int Compare(TKey x, TKey y)
            {
                int result = x.CompareTo(y);

                if (result == 0)
                    return 1;
                else
                    return result;
            }
        }

        private const string fileNameMemoryCache = "tilesMemoryCache.dat";

        /// <summary>
        /// Approximate total in megabytes at 0.000001 per byte; a 262144-byte tile adds about
        /// 0.262.
        /// </summary>
        public float sizeMb = 0;

        /// <summary>
        /// Soft limit: SaveTile evicts only when the total already exceeds it before adding, so the
        /// cache can pass it by one tile.
        /// </summary>
        public float maxSizeMb = 1f;



        /// <summary>
        /// Set when a tile is added. SaveTilesToDiskIfNeed writes the file only while it is set,
        /// and a completed write clears it.
        /// </summary>
        private bool isChangeCache = false;

        private SortedDictionary<string, MemoryTile> dictionaryMemory = new SortedDictionary<string, MemoryTile>();

        /// <summary>
        /// Oldest first, keyed by DateTime ticks taken at insertion or read back from the file.
        /// </summary>
        private SortedList<long, MemoryTile> sortList = new SortedList<long, MemoryTile>(new DuplicateKeyComparer<long>());

        /// <summary>
        /// Created lazily on first access, which also loads tilesMemoryCache.dat.
        /// </summary>
        public static MapTilesMemoryCache instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MapTilesMemoryCache();
                    _instance.LoadMemoryCacheFromDisk();
                }
                return _instance;
            }
        }

        public void Start()
        {

        }


        string pathRootFolder = "TileCache/";



        public virtual byte[] LoadTile(MapTilesDownloader.TileInfo info)
        {

            MemoryTile value = null;
            if (dictionaryMemory.TryGetValue(info.GetHashString(), out value))
            {
                return value.bytes;
            }
            return null;
        }

        /// <summary>
        /// A tile already cached under the same key is left as it was; the new bytes are dropped
        /// and the size does not change.
        /// </summary>
        public virtual void SaveTile(MapTilesDownloader.TileInfo info, byte[] bytes)
        {
            if (sizeMb > maxSizeMb)
            {
                RemoveOld();
            }
            var hashString = info.GetHashString();
            if (!dictionaryMemory.ContainsKey(hashString))
            {
                sizeMb += bytes.Length * 0.000001f;
                MemoryTile item = new MemoryTile();
                item.bytes = bytes;
                item.timeCreate = DateTime.Now.Ticks;
                item.hashString = hashString;



                dictionaryMemory.Add(hashString, item);



                sortList.Add(item.timeCreate, item);


                isChangeCache = true;
            }
        }

        public void RemoveOld()
        {
            if (sortList.Count <= 0)
            {
                return;
            }
            // Drops half the entries, rounded down, oldest first: 5 entries remove 2, and a single
            // entry removes none.
            int countRemove = (int)(sortList.Count * 0.5f);
            for (int i = 0; i < countRemove; i++)
            {
                var item = sortList.First();
                sizeMb -= (item.Value.bytes.Length * 0.000001f);
                item.Value.bytes = null;
                dictionaryMemory.Remove(item.Value.hashString);
                sortList.RemoveAt(0);
            }
            // Rewrites the dump only if a tile was added since the last write.
            SaveTilesToDiskIfNeed();
        }

        public virtual float GetSize()
        {
            return sizeMb;
        }

        /// <summary>
        /// Empties memory only; the dump file and isChangeCache are left as they are.
        /// </summary>
        public virtual void Clear()
        {
            dictionaryMemory.Clear();
            sortList.Clear();
            sizeMb = 0;
        }



        public void SaveTilesToDiskIfNeed()
        {
            if (isChangeCache)
            {
                SaveMemoryCacheToDisk();
            }
        }

        public string GetFileNameMemoryCache()
        {
            // Resolves to persistentDataPath/TileCache/tilesMemoryCache.dat; Format with no
            // arguments leaves the text unchanged.
            return Application.persistentDataPath + "/" + string.Format(pathRootFolder + fileNameMemoryCache, new object[0]);

        }

        /// <summary>
        /// Each entry is written as a length-prefixed string key, the Int64 ticks, an Int32 byte
        /// count and the raw bytes, in key order; LoadMemoryCacheFromDisk reads the same sequence.
        /// FileMode.Create truncates any old file first.
        /// </summary>
        public void SaveMemoryCacheToDisk()
        {
            string fileName = GetFileNameMemoryCache();

            bool isError = false;

            try
            {
                var fileInfo = new FileInfo(fileName);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
          
      
          
                FileStream fs = new FileStream(fileName, FileMode.Create);
                BinaryWriter binaryWriter = new BinaryWriter(fs);

                var values = dictionaryMemory.Values.ToArray();
                foreach (var item in values)
                {
                    binaryWriter.Write(item.hashString);
                    binaryWriter.Write(item.timeCreate);
                    binaryWriter.Write(item.bytes.Length);
                    binaryWriter.Write(item.bytes);

                }
                isChangeCache = false;
                binaryWriter.Dispose();
            }
            catch (Exception e)
            {
                isError = true;
                Debug.LogError("Error SaveMemoryCacheToDisk - " + e);
            }
            // A failed write deletes the file so that a partial dump is not loaded next time.
            if (isError)
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception e)
                {
                    Debug.LogError("Error delete file - " + e);
                }
            }


            Debug.Log("SaveTileMemoryCacheToDisk");
        }

        /// <summary>
        /// Reads records until the stream ends. It starts with fresh collections but adds to
        /// sizeMb, which is zero when called from the instance getter. When a key appears twice in
        /// the file, the first record is kept. On an error, records read so far stay loaded and the
        /// rest are skipped.
        /// </summary>
        public void LoadMemoryCacheFromDisk()
        {
            string fileName = GetFileNameMemoryCache();

            if (!File.Exists(fileName)) { return; }
            try
            {
                dictionaryMemory = new SortedDictionary<string, MemoryTile>();
                sortList = new SortedList<long, MemoryTile>(new DuplicateKeyComparer<long>());


                FileStream fs = new FileStream(fileName, FileMode.Open);

                BinaryReader binaryReader = new BinaryReader(fs);

                var max = fs.Length;
                while (fs.Position < max)
                {
                    MemoryTile item = new MemoryTile();

                    item.hashString = binaryReader.ReadString();
                    item.timeCreate = binaryReader.ReadInt64();

                    var length = binaryReader.ReadInt32();

                    item.bytes = binaryReader.ReadBytes(length);

                    if (!dictionaryMemory.ContainsKey(item.hashString))
                    {
                        sizeMb += item.bytes.Length * 0.000001f;
                        dictionaryMemory.Add(item.hashString, item);
                        sortList.Add(item.timeCreate, item);
                    }
                }

                binaryReader.Dispose();
            }
            catch (Exception e)
            {
                Debug.LogError("Error load - " + e);
            }

            Debug.Log("Load MemoryCache - " + dictionaryMemory.Count);
        }
    }
}
