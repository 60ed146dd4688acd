/*
 * Disk cache under persistentDataPath/FileCache/ that reuses the download queue of
 * WWWLoaderResource to read files. LoadItem declines when no file exists for the url's MD5 name;
 * otherwise it either reads the file at once and notifies the receiver, or queues it in the base
 * class, whose requests go to the file URL built by GetUrl. Bytes forwarded to it as a saver are
 * written to disk, and bytes it reads are forwarded to its own savers.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    public class WWWFileLoaderResource : WWWLoaderResource
    {
        public string pathRootFolder= "FileCache/";
        public bool asynxLoad = true;
        string GetWWWPathTile(string url)
        {
            string header = "file:///";

            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                header = "file://";
            }
            string fileName = header+ Application.persistentDataPath + "/" + string.Format(pathRootFolder + Md5Utils.Md5Sum(url));
            return fileName;
        }

        string GetNormalPathFile(string url)
        {
            string fileName = Application.persistentDataPath + "/" + string.Format(pathRootFolder + Md5Utils.Md5Sum(url));
            return fileName;
        }
        private bool CheckFileIsExists(string url)
        {
            string fileName = GetNormalPathFile(url);
            if (File.Exists(fileName))
            {
                return true;
            }
            return false;
        }

        public override bool LoadItem(string url, IChacheLoadDone chacheLoadDone)
        {
            string path = GetNormalPathFile(url);
            if (File.Exists(path) == false)
            {
                return false;
            }

            if (asynxLoad==false)
            {
                // A null receiver still counts as handled, without the file being read.
                if (chacheLoadDone != null)
                {
                    var buffer = File.ReadAllBytes(path);
                    chacheLoadDone.OnEndLoad(true, buffer, url);
                    UpdateOtherChache(url, buffer);
                    return true;
                }
                else
                {
                    return true;
                }
            }

            return base.LoadItem(url, chacheLoadDone);
        }

        protected override string GetUrl(string url)
        {
            string fileName = GetWWWPathTile(url);
            return fileName;
        }

        /// <summary>
        /// Reached from the base Update after a queued file read finishes; the bytes go on to other
        /// caches and are not written back.
        /// </summary>
        public override void SaveItem(string url, byte[] bytes)
        {
            UpdateOtherChache(url, bytes);
        }

        void CreateDirectoryIfNeed()
        {
            string path = Application.persistentDataPath + "/" + pathRootFolder + "/";
           if (Directory.Exists(path) == false)
           {
               Directory.CreateDirectory(path);
           }
        }

        public override void UpdateChache(string url, byte[] bytes) {
            Save(url, bytes);
        }

        public void Save(string url, byte[] bytes)
        {
            try
            {
               CreateDirectoryIfNeed();
                File.WriteAllBytes(GetNormalPathFile(url), bytes);
            }
            catch (Exception ec)
            {
                Debug.LogException(ec);
            }
           
        }

        /// <summary>
        /// Удаление папки с загруженными файлами
        /// </summary>
        public void RemoveDownloadFolderFromEditor()
        {
            // Deletes recursively; Directory.Delete throws if the folder does not exist.
            string path = Application.persistentDataPath + "/" + pathRootFolder;
            Directory.Delete(path, true);
        }
   
    }
}
