/*
 * Same download queue as WWWLoaderResource, built on UnityWebRequest. Requests for one url share a
 * LoadTask and a set of receivers; Update, run each frame, starts GET requests while fewer than
 * maxLoadingThreads are unfinished, and when one completes gives every receiver the downloaded
 * data or a failure, forwards the data through SaveItem to the loaders registered with
 * SetFileSaver, then disposes the request and removes the task. FileLoader uses this as the
 * network loader with memory and disk as savers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    /// <summary>
    /// Для загрузки файла с сайта
    /// </summary>
    public class WWWLoaderResource2 : ILoaderResource {
        public int currentThreads;

        #region Debug

        [Header("Debug")]
        public string[] urls;

        #endregion

        /// <summary>
        /// Counts only started, unfinished requests; queued tasks without a request do not count.
        /// </summary>
        public int maxLoadingThreads = 10;///Максимально разрешенная закачка паралельных запросов

        private Dictionary<String, LoadTask> downloadQueue = new Dictionary<string, LoadTask>();


        #region ILoaderResource

        public override void SaveItem(string url, byte[] bytes) {
            UpdateOtherChache(url, bytes);
        }

        public override bool LoadItem(string url, IChacheLoadDone chacheLoadDone) {
            LoadTask loadTask = null;
            if (downloadQueue.TryGetValue(url, out loadTask) == false) {
                loadTask = new LoadTask();
                downloadQueue.Add(url, loadTask);
            }
            loadTask.url = url;
            loadTask.chacheLoadDone.Add(chacheLoadDone);
            // Always accepts, which makes this the last stop of the FileLoader chain.
            return true;
        }

        public override bool RemoveTask(string url, IChacheLoadDone chacheLoadDone) {
            bool result = false;
            LoadTask loadTask = null;
            if (downloadQueue.TryGetValue(url, out loadTask) == true) {
                result = loadTask.chacheLoadDone.Remove(chacheLoadDone);
                if (loadTask.chacheLoadDone.Count == 0) {
                    downloadQueue.Remove(url);
                }
                // Disposing happens even if receivers remain; the task then has no request and
                // Update sends a new one.
                if (loadTask.www != null) {
                    loadTask.www.Dispose();
                    loadTask.www = null;
                }
            }

            return result;
        }

        protected virtual string GetUrl(string url) {
            return url;
        }

        void Update() {
            currentThreads = 0;
            foreach (var task in downloadQueue.Values) {
                if (task.www != null && task.www.isDone == false) {
                    currentThreads++;
                }

            }

            ///Проверка есть файлы для закачки
            if (downloadQueue.Count > 0) {
                // A copy is needed because removing from a dictionary while enumerating its values
                // would throw.
                var values = downloadQueue.Values.ToArray();
                foreach (var item in values) {
                    ///Загружаем итему
                    if (item.www != null) {
                        if (item.www.isDone) { ///СОбираем данные
                            if (item.chacheLoadDone != null) {
                                if (string.IsNullOrEmpty(item.www.error)) {
                                    foreach (var load in item.chacheLoadDone) {
                                        if (load != null)
                                            load.OnEndLoad(true, item.www.downloadHandler.data, item.url);
                                        // Runs once per receiver, so the savers get the same bytes
                                        // as many times as there are receivers; the memory cache
                                        // ignores repeats by hash.
                                        SaveItem(item.url, item.www.downloadHandler.data);
                                    }
                                } else {
                                    // Failures reach receivers as false with null data and are not
                                    // saved.
                                    Debug.Log("UnityWebRequest Error task load = " + item.url + " - " + item.www.error);
                                    foreach (var load in item.chacheLoadDone) {
                                        if (load != null)
                                            load.OnEndLoad(false, null, item.url);
                                    }
                                }
                            }
                            item.www.Dispose();
                            // Removal follows both outcomes, so requesting the url again starts a
                            // new download.
                            downloadQueue.Remove(item.url);
                        }
                    }
                    ///Ждем свободного доступа
                    else if (currentThreads < maxLoadingThreads) {
                        Debug.Log("UnityWebRequest - " + GetUrl(item.url));
                        item.www = UnityWebRequest.Get(GetUrl(item.url));
                        // Send starts the request; isDone and error are then polled on later
                        // frames.
                        item.www.Send();
                        currentThreads++;
                    }

                }
            }
        }

        #endregion

        public override float GetChacheSize() { return 0; }
        /// <summary>
        /// Clear drops all tasks without calling any receiver.
        /// </summary>
        public override void Clear() {
            foreach (var task in downloadQueue) {
                if (task.Value.www != null) {
                    task.Value.www.Dispose();
                    task.Value.www = null;
                }
            }
            downloadQueue.Clear();
        }

        public override bool RemoveOld() {
            return true;
        }

        public class LoadTask {
            public string url;
            public UnityWebRequest www;
            public HashSet<IChacheLoadDone> chacheLoadDone = new HashSet<IChacheLoadDone>();
        }
    }
}
