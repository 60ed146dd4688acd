/*
 * Queues map tile requests and downloads them a few at a time with Unity's WWW, passing each
 * result to an ILoader. AddLoadTile first asks MapTilesMemoryCache. A hit calls the loader at once
 * and queues nothing. Otherwise it queues a task whose URL is either a local file URL, for a tile
 * already on disk, or one built from the map template. Update runs every frame: it starts queued
 * tasks while fewer than maxLoadingThreads are in flight, and delivers finished ones after storing
 * successful bytes in the memory and file caches. RemoveLoadTile drops a loader's waiting and
 * in-flight tasks and frees their slots.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;
using System;
using Assets.AR_RPG.Scripts.SavePrefs;


namespace Assets.AR_RPG.Scripts.NewMap
{
    public class MapTilesDownloader : MonoBehaviour
    {
        /// <summary>
        /// Cap on concurrent WWW requests; Update starts a waiting task only while currentThreads
        /// is below it.
        /// </summary>
        public int maxLoadingThreads = 10;
        public string workUrl;
        /// <summary>
        /// Update writes every successful download through this, so it has to be assigned before
        /// any tile finishes.
        /// </summary>
        public MapTilesFileChache mapTilesFileChache;
        /// <summary>
        /// A non-empty SavedSettings.mapUrl overrides the inspector's workUrl. The template may
        /// contain {zoom}, {x} and {y}, which AddLoadTile fills per tile.
        /// </summary>
        public string _workMapUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(SavedSettings.mapUrl))
                {
                    return SavedSettings.mapUrl;
                }
                else
                {
                    return workUrl;
                }
                
            }
         
        }

        /// <summary>
        /// Waiting and in-flight tasks in request order; Update scans it front to back, so earlier
        /// requests get free slots first.
        /// </summary>
        private LinkedList<DownloadTask> downloadQueue = new LinkedList<DownloadTask>();

        /// <summary>
        /// Number of tasks whose WWW has been created and not yet disposed. Update raises it when
        /// starting a request; Update and RemoveLoadTile lower it when a request ends.
        /// </summary>
        public int currentThreads;

        private bool isWork;


        public int runTask;

        string pathRootFolder = "TileCache/";

        /// <summary>
        /// Empties only the in-memory tile cache; tile files on disk are untouched here.
        /// </summary>
        public void RemoveOldTilesFromDisk()
        {
            MapTilesMemoryCache.instance.Clear();
        }

        /// <summary>
        /// Same layout as MapTilesFileChache's path, persistentDataPath/TileCache/zoom/x/y.png,
        /// which is how AddLoadTile finds tiles saved there; zoom 4, x 3, y 5 gives
        /// .../TileCache/4/3/5.png.
        /// </summary>
        string GetPathTile(TileInfo info)
        {
            string fileName = Application.persistentDataPath + "/" + string.Format(pathRootFolder + "{0}/{1}/{2}.png", info.zoom, info.x, info.y);
            return fileName;
        }
        string GetWWWPathTile(TileInfo info)
        {
            string waySpash = "file:///";
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                waySpash = "file://";
            }

            string fileName = waySpash + Application.persistentDataPath + "/" + string.Format(pathRootFolder + "{0}/{1}/{2}.png", info.zoom, info.x, info.y);
            return fileName;
        }

        public class TileInfo
        {
            public int x;
            public int y;
            public int zoom;

            public TileInfo(int x, int y, int zoom)
            {
                this.x = x;
                this.y = y;
                this.zoom = zoom;
            }
            /// <summary>
            /// Key for MapTilesMemoryCache; x 3, y 5, zoom 4 gives "3_5_4", the same format
            /// TileNew.CreateHashString builds.
            /// </summary>
            public string GetHashString()
            {
                return x + "_" + y + "_" +zoom;
            }
        }

        /// <summary>
        /// The loader is called either synchronously here, on a memory-cache hit, or later from
        /// Update. The same tile or loader can be queued more than once.
        /// </summary>
        public void AddLoadTile(TileInfo info, ILoader loader)
        {
            if (!LoadTileFromMemoryCache(info, loader))
            {
                string url = "";
                string filePath = GetPathTile(info);
                // A tile already cached as a file is still fetched through WWW via a local file
                // URL, so both sources finish through the same Update path.
                if (File.Exists(filePath))
                {
                    url = GetWWWPathTile(info);
                }

                else
                {
                    // Placeholders match case-insensitively: template "{Zoom}/{x}/{y}.png" with x
                    // 3, y 5, zoom 4 becomes "4/3/5.png". An unknown placeholder such as {s}
                    // becomes its bare lowercased name, s.
                    url = Regex.Replace(_workMapUrl, "{\\w+}", (Match match) =>
                    {
                        string placeholderName = match.Value.ToLower().Trim(new char[]
                                        {
                    '{',
                    '}'
                                        });
                        if (placeholderName == "zoom")
                        {
                            return info.zoom.ToString();
                        }
                        if (placeholderName == "x")
                        {
                            return info.x.ToString();
                        }
                        if (placeholderName == "y")
                        {
                            return info.y.ToString();
                        }
                        return placeholderName;
                    });
                }

                var downLoandTask = new DownloadTask();
                downLoandTask.loader = loader;
                downLoandTask.tileInfo = info;
                downLoandTask.url = url;

                // Queued without a WWW; Update creates the request once a slot is free.
                downloadQueue.AddLast(downLoandTask);

            }
        }

        /// <summary>
        /// Returns true on a hit, and then the loader, if any, gets the bytes with an empty error
        /// string.
        /// </summary>
        private bool LoadTileFromMemoryCache(TileInfo info, ILoader loader)
        {
            byte[] bytes = MapTilesMemoryCache.instance.LoadTile(info);
            if (bytes != null)
            {
                if (loader != null)
                {

                    loader.EndLoadTexture(info, string.Empty, bytes);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes every queued task of this loader. Tasks already downloading are disposed and
        /// their slot is counted back so Update can start others; the loader is not called for any
        /// of them.
        /// </summary>
        public void RemoveLoadTile(ILoader loader)
        {
            LinkedListNode<DownloadTask> next;
            // next is read before removal because removing a node unlinks it and clears its Next.
            for (LinkedListNode<DownloadTask> linkedListNode = this.downloadQueue.First; linkedListNode != null; linkedListNode = next)
            {
                next = linkedListNode.Next;
                if (linkedListNode.Value.loader == loader)
                {
                    if (linkedListNode.Value.www != null)
                    {
                        this.currentThreads--;
                        linkedListNode.Value.www.Dispose();
                    }
                    this.downloadQueue.Remove(linkedListNode.Value);
                }
            }
        }

        public class DownloadTask
        {
            public ILoader loader;
            public TileInfo tileInfo;
            /// <summary>
            /// Stays null until Update starts the request; null means the task is still waiting for
            /// a slot.
            /// </summary>
            public WWW www;
            public string url;
        }

        /// <summary>
        /// A slot freed by a finished task early in the list can go to a later waiting task in the
        /// same pass. For example, with 10 slots all busy and the first task done, the eleventh
        /// task starts this frame.
        /// </summary>
        void Update()
        {
            if (downloadQueue.Count > 0)
            {
                LinkedListNode<DownloadTask> linkedListNode = this.downloadQueue.First;

                while (linkedListNode != null)
                {
                    // Captured first because removing linkedListNode clears its Next.
                    var nextNode = linkedListNode.Next;

                    var task = linkedListNode.Value;
                    if (task == null)
                    {
                        this.downloadQueue.Remove(linkedListNode);
                        linkedListNode = nextNode;
                        continue;
                    }



                    else
                    {
                        if (task.www != null)
                        {
                            if (task.www.isDone)
                            {
                                // A task with a null loader is still disposed and removed, but its
                                // bytes are neither cached nor delivered.
                                if (task.loader != null)
                                {
                                    if (string.IsNullOrEmpty(task.www.error))
                                    {
                                        // Only successful downloads reach the memory and file
                                        // caches; a failed one reports null bytes.
                                        MapTilesMemoryCache.instance.SaveTile(task.tileInfo, task.www.bytes);
                                        mapTilesFileChache.SaveTile(task.tileInfo, task.www.bytes);
                                        // Tiles fetched from the local file URL pass through here
                                        // too, so they are rewritten to the same file and added to
                                        // memory.
                                        task.loader.EndLoadTexture(task.tileInfo, task.www.error, task.www.bytes);

                                    }
                                    else
                                    {
                                        task.loader.EndLoadTexture(task.tileInfo, task.www.error, null);
                                        Debug.Log(task.www.error);
                                    }

                                }
                                // Dispose and the decrement happen together on every completion so
                                // that currentThreads matches live requests.
                                task.www.Dispose();
                                currentThreads--;
                                this.downloadQueue.Remove(linkedListNode);
                                linkedListNode = nextNode;
                                continue;
                            }

                        }
                        //Если вёрса не загружена
                        else
                        {
                            // With no free slot the task stays queued and is retried next frame.
                            if (currentThreads < maxLoadingThreads)
                            {
                                task.www = new WWW(task.url);
                                currentThreads++;
                            }
                        }
                        linkedListNode = nextNode;
                    }
                }
            }



        }

        public interface ILoader
        {
            void EndLoadTexture(TileInfo info, string errorString, byte[] fileBytes);
        }
    }
}
