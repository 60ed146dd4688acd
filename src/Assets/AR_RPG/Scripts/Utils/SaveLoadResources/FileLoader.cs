/*
 * Single persistent entry point that resolves a url through a chain of loaders: memory cache, then
 * files on disk, then the network. AddLoadFile and RemoveTask ask each loader in that order and
 * stop at the first that returns true, while Clear reaches all of them. Init also links the
 * loaders so bytes read from disk are copied into memory and downloaded bytes into both memory and
 * disk. The instance is created on first access by instantiating the Objects/FileLoader prefab
 * from Resources, whose Awake registers it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    public class FileLoader : MonoBehaviour
    {
        public ILoaderResource[] sequenceLoaders;
        [Header("Loaders")]
        public WWWLoaderResource2 network;
        public MemoryLoaderResource memory;
        public WWWFileLoaderResource file;
        static FileLoader _instance;

        public FileLoader()
        {
            
        }
        /// <summary>
        /// The memory loader accepts only on a hit with a non-null receiver and the disk loader
        /// only when the file exists, while the network loader always accepts, so it is the
        /// fallback.
        /// </summary>
        public void AddLoadFile(string url, IChacheLoadDone loadDone)
        {
            foreach (var sequenceLoader in sequenceLoaders)
            {
                if (sequenceLoader.LoadItem(url, loadDone)==true)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Удалить связь для задачи
        /// </summary>
        /// <param name="url"></param>
        /// <param name="loadDone"></param>
        public void RemoveTask(string url, IChacheLoadDone loadDone) {
            foreach (var sequenceLoader in sequenceLoaders) {
                if (sequenceLoader.RemoveTask(url,loadDone)==true) {
                    return;
                }
            }
        }

        public void Clear() {
            foreach (var sequenceLoader in sequenceLoaders) {
                sequenceLoader.Clear();
            }
        }
        void Init()
        {
            // Saver order matters: a finished download is pushed to memory first and then written
            // to disk.
            network.SetFileSaver(memory);
            network.SetFileSaver(file);
            file.SetFileSaver(memory);
            List<ILoaderResource> loaderResources = new List<ILoaderResource>();
            loaderResources.Add(memory);
            loaderResources.Add(file);
            loaderResources.Add(network);
            sequenceLoaders = loaderResources.ToArray();
        }

        public static FileLoader instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = InitController();
                }

                return _instance;
            }
        }

        public static FileLoader InitController()
        {
            if (_instance == null)
            {
                Transform prefabScene = Resources.Load<Transform>("Objects/FileLoader");
                if (prefabScene == null)
                {
                    Debug.LogError("Dont load " + "GameSoundMusic");
                }
                Object.Instantiate(prefabScene);
            }
            return _instance;
        }

        void Awake()
        {
            if (_instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);
            Init();
        }

    }
}
