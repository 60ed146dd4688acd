/*
 * Downloads urls with the WWW class, polled once per frame in Update. LoadItem merges requests for
 * the same url into one LoadTask holding a set of receivers and always returns true. Update counts
 * unfinished requests, starts waiting tasks while fewer than maxLoadingThreads run, and for each
 * finished one notifies every receiver, hands the bytes to SaveItem, disposes the request and
 * drops the task. SaveItem only forwards to the loaders registered with SetFileSaver, and
 * subclasses change the request address through GetUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    /// <summary>
    /// Для закачки файла с сайта
    /// </summary>
    public class WWWLoaderResource : ILoaderResource
    {
        public int currentThreads;
        
        #region Debug

        [Header("Debug")]
        public string[] urls;

        #endregion

        /// <summary>
        /// With 12 tasks queued and the default 10, the first Update starts ten and the other two
        /// wait until finished tasks are removed.
        /// </summary>
        public int maxLoadingThreads= 10;///Максимально разрешенная закачка паралельных запросов

        /// <summary>
        /// Keyed by the url as given, not by the GetUrl result.
        /// </summary>
        private Dictionary<String,LoadTask> downloadQueue = new Dictionary<string, LoadTask>();
        

        #region ILoaderResource

        public override void SaveItem(string url, byte[] bytes)
        {
            UpdateOtherChache(url,bytes);
        }

        public override bool LoadItem(string url, IChacheLoadDone chacheLoadDone)
        {
            LoadTask loadTask = null;
            if (downloadQueue.TryGetValue(url, out loadTask)==false)
            {
                loadTask = new LoadTask();
                downloadQueue.Add(url,loadTask);
            }
            loadTask.url = url;
            // The set notifies a receiver added twice only once.
            loadTask.chacheLoadDone.Add(chacheLoadDone);
            return true;
        }

        public override bool RemoveTask(string url, IChacheLoadDone chacheLoadDone) {
            bool result = false;
            LoadTask loadTask = null;
            if (downloadQueue.TryGetValue(url, out loadTask)==true)
            {
                // The running request is disposed even when other receivers remain; such a task
                // stays queued with no request, so Update starts it again.
                result=loadTask.chacheLoadDone.Remove(chacheLoadDone);
                if (loadTask.chacheLoadDone.Count ==0) {
                    downloadQueue.Remove(url);
                }
                if (loadTask.www != null) {
                    loadTask.www.Dispose();
                    loadTask.www = null;
                }
            }

            return result;
        }
        protected virtual string GetUrl(string url)
        {
            return url;
        }
        void Update()
        {
            currentThreads = 0;
            foreach (var task in downloadQueue.Values)
            {
                if (task.www != null && task.www.isDone == false)
                {
                    currentThreads++;
                }
              
            }

            ///Проверка есть файлы для закачки
            if (downloadQueue.Count > 0)
            {
                // Iterates a copy because finished tasks are removed from the dictionary inside
                // the loop.
                var values = downloadQueue.Values.ToArray();
                foreach (var item in values)
                {
                    ///Загружаем итему
                    if (item.www != null)
                    {
                        if (item.www.isDone)
                        { ///СОбираем данные
                            if (item.chacheLoadDone != null)
                            {
                                if (string.IsNullOrEmpty(item.www.error))
                                {
                                    foreach (var load in item.chacheLoadDone)
                                    {
                                        if (load != null)
                                            load.OnEndLoad(true, item.www.bytes,item.url);
                                        // This sits inside the receiver loop, so with three
                                        // receivers the same bytes are forwarded to the savers
                                        // three times.
                                        SaveItem(item.url, item.www.bytes);
                                    }
                                }
                                else
                                {
                                    // On error receivers get false and null bytes, and nothing is
                                    // forwarded to the savers.
                                    Debug.Log("WWW Error task load = " + GetUrl(item.url) + " - " + item.www.error);
                                    foreach (var load in item.chacheLoadDone)
                                    {
                                        if (load != null)
                                            load.OnEndLoad(false, null, item.url);
                                    }
                                }
                            }
                            item.www.Dispose();
                            // The task is dropped after success or error alike, so a later
                            // LoadItem for the url starts a fresh request.
                            downloadQueue.Remove(item.url);
                        }
                    }
                        ///Ждем свободного доступа
                    else if (currentThreads < maxLoadingThreads)
                        {

                            item.www = new WWW(GetUrl(item.url));
                            // Counting the new request keeps the limit within this same frame.
                            currentThreads++;
                        }
                    
                }
            }
        }

        #endregion

        public override float GetChacheSize() {return 0;}
        public override void Clear()
        {
            foreach (var task in downloadQueue)
            {
                 if (task.Value.www != null)
                 {
                    task.Value.www.Dispose();
                    task.Value.www = null;
                 }
            }
            downloadQueue.Clear();
        }

        public  override bool RemoveOld()
        {
            return true;
        }

        public class LoadTask
        {
            public string url;
            public WWW www;
            public HashSet<IChacheLoadDone> chacheLoadDone = new HashSet<IChacheLoadDone>();
        }
    }
}
