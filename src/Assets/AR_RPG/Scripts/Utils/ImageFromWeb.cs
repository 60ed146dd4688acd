/*
 * Caches downloaded images as sprites keyed by URL and tracks an estimated memory total. LoadImage
 * answers from the cache or wraps the request in a TaskWrapper handed to FileLoader; when the
 * loader reports back through OnEndLoad, OnEndLoadSprite decodes the bytes, stores the sprite and
 * calls the requester. The cache can be emptied outright, or trimmed of large textures once the
 * estimate exceeds maxMemoryUsingMd, and both are followed by a delayed
 * Resources.UnloadUnusedAssets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.Utils.SaveLoadResources;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class ImageFromWeb : MonoBehaviour
    {
        /// <summary>
        /// Mirrors the cache entry count, refreshed each frame in Update.
        /// </summary>
        public int count;

        private Dictionary<string, Sprite> dictLoadedSprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Running estimate in megabytes from GetTextureSizeInMemoryMb, raised per decoded texture
        /// and lowered when entries are trimmed or the cache is cleared.
        /// </summary>
        public float memoryUsingMd;
        /// <summary>
        /// Threshold compared with memoryUsingMd by StartClearCacheIfMax.
        /// </summary>
        public long maxMemoryUsingMd = 50; 

        public class DownloadTask
        {
            public string url;
            public Sprite sprite;
            public HashSet<Action<Sprite, bool>> OnLoadCallbacks = new HashSet<Action<Sprite, bool>>();
        }

        /// <summary>
        /// Pending requests; an entry is removed when its load finishes or when it is cancelled by
        /// callback.
        /// </summary>
        private HashSet<TaskWrapper> tasks = new HashSet<TaskWrapper>();

        public class TaskWrapper:IChacheLoadDone
        {
            public string url;
            public Action<Sprite, bool> OnLoad;
            public Action<TaskWrapper> OnEndLoadBytes;
            public bool isLoadOk
            {
                get;
                private set;
            }
            public byte[] loadBytes
            {
                get;
                private set;
            }

            /// <summary>
            /// Stores the outcome and bytes, then hands itself to OnEndLoadBytes, which LoadImage
            /// sets to OnEndLoadSprite.
            /// </summary>
            public void OnEndLoad(bool isLoadOk, byte[] loadBytes, string fullUrl)
            {
                this.isLoadOk = isLoadOk;
                this.loadBytes = loadBytes;
                if (OnEndLoadBytes != null)
                    OnEndLoadBytes(this);
            }
        }

        public void ForceClearCache()
        {
            memoryUsingMd = 0;
            dictLoadedSprites.Clear();
            StartCoroutine(StartCollectDelay());
        }

        public void StartClearCacheIfMax()
        {
            if(memoryUsingMd > maxMemoryUsingMd)
            {
                // Entries are copied to an array first, because removing from the dictionary while
                // enumerating it would throw.
                var currentSprites = dictLoadedSprites.ToArray();
                for(int i = 0; i < currentSprites.Length; i++)
                {
                    var entry = currentSprites[i];
                    Sprite spr = entry.Value;
                    // Only textures larger than 256 in both dimensions are evicted; a 512x256
                    // texture stays cached.
                    if (spr.texture.width > 256 && spr.texture.height > 256)
                    {
                        dictLoadedSprites.Remove(entry.Key);
                        memoryUsingMd -= GetTextureSizeInMemoryMb(spr.texture);
                    }
                }
                StartCoroutine(StartCollectDelay());
            }
        }

        private float GetTextureSizeInMemoryMb(Texture2D texture)
        {
            // Counts 8 per pixel: a 512x512 texture gives 512*512*8 = 2,097,152, about 2.1 MB.
            return (texture.width * texture.height * 8) * 0.000001f;
        }

        public void StartUnloadUnusedAssets()
        {
            StartCoroutine(StartCollectDelay());
        }

        public void LoadImage(string url, System.Action<Sprite, bool> OnLoad)
        {
            // A cached URL with a callback is answered synchronously; with a null callback a new
            // load task is queued even if the URL is cached.
            if (dictLoadedSprites.ContainsKey(url) && OnLoad != null)
            {
                OnLoad(dictLoadedSprites[url], true);
                return;
            }

            TaskWrapper taskWrapper = new TaskWrapper();
            taskWrapper.url = url;
            taskWrapper.OnLoad = OnLoad;
            taskWrapper.OnEndLoadBytes = OnEndLoadSprite;

            tasks.Add(taskWrapper);
            FileLoader.instance.AddLoadFile(url, taskWrapper);
        }

        private string GetFileNameFromUrl(string url)
        {
            try
            {
                System.Uri uri = new System.Uri(url);
                // A URL whose path ends in /icons/a.png gives "a.png"; a string that does not
                // parse as a URI is logged and yields an empty string.
                return System.IO.Path.GetFileName(uri.LocalPath);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            return string.Empty;
        }

        private IEnumerator StartCollectDelay()
        {
            yield return new WaitForSeconds(0.3f);
            Resources.UnloadUnusedAssets();
        }

        public Sprite GetFromCache(string url)
        {
            if(dictLoadedSprites.ContainsKey(url))
            {
                return dictLoadedSprites[url];
            }
            return null;
        }

        private void OnEndLoadSprite(TaskWrapper taskWrapper)
        {
            tasks.Remove(taskWrapper);
            if(taskWrapper.isLoadOk == true)
            {
                // Texture2D.LoadImage replaces the 0x0 size with the decoded image's size.
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(taskWrapper.loadBytes);
                Sprite spr = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
                memoryUsingMd += GetTextureSizeInMemoryMb(texture);
                // Dictionary.Add throws on a duplicate key, so an existing entry for the same URL
                // is removed first.
                if(dictLoadedSprites.ContainsKey(taskWrapper.url))
                {
                    dictLoadedSprites.Remove(taskWrapper.url);
                }
                dictLoadedSprites.Add(taskWrapper.url, spr);
                if (taskWrapper.OnLoad != null)
                    taskWrapper.OnLoad(spr, true);
            }
            else
            {
                // Failed loads are not cached, so a later LoadImage for the URL tries again.
                if (taskWrapper.OnLoad != null)
                    taskWrapper.OnLoad(null, false);
            }
        }

        private void AddTask(string url, System.Action<Sprite, bool> OnLoad)
        {
            UpdateDebugInfo();
        }

        public bool RemoveTask(System.Action<Sprite, bool> OnLoad)
        {
            // Only the first task with this callback is cancelled; returning right after the
            // removal also avoids continuing to enumerate a modified set.
            foreach (TaskWrapper task in tasks)
            {
                if (task.OnLoad == OnLoad)
                {
                    FileLoader.instance.RemoveTask(task.url, task);
                    tasks.Remove(task);
                    return true;
                }
            }
            return false;
        }

        public bool RemoveTask(string url)
        {
            return false;
        }

        void EndDownload(DownloadTask task, Sprite sprite, bool isOk)
        {
            UpdateDebugInfo();
        }

        public void StopLoading()
        {
            // This stops coroutines on this component only, such as a pending delayed unload; it
            // does not call FileLoader.
            StopAllCoroutines();
            UpdateDebugInfo();
        }

        void UpdateDebugInfo()
        {
        }

        void Update()
        {
            count = dictLoadedSprites.Count;
        }

        public string UrlConvert(string url)
        {
            return url;
        }
    }
}
