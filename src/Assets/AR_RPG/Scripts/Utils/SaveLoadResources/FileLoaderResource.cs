/*
 * Write-only disk store: bytes are saved under persistentDataPath/FileAsynxChache/ with the MD5 of
 * the url as file name, while LoadItem and RemoveTask always return false, so in a loader chain it
 * never serves or cancels a request, and its size, Clear and RemoveOld do nothing.
 */
using System.IO;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    public class FileLoaderResource : ILoaderResource
    {
  

        private string pathRootFolder = "FileAsynxChache/";

        /// <summary>
        /// Called when another loader lists this one as a saver, which is how forwarded bytes reach
        /// disk.
        /// </summary>
        public override void UpdateChache(string url, byte[] bytes) {
            SaveItem(url,bytes);
        }

        public override void SaveItem(string url, byte[] bytes)
        {
            try
            {
                CreateDirectoryIfNeed();
                File.WriteAllBytes(GetPathTile(url), bytes);
            }
            catch (System.Exception ec)
            {
                // Write failures are only logged; the caller gets no signal.
                Debug.LogException(ec);
            }
        }

        public override bool LoadItem(string url, IChacheLoadDone chacheLoadDone)
        {
            return false;
        }

        void CreateDirectoryIfNeed()
        {
            string path = Application.persistentDataPath + "/" + pathRootFolder+"/";
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
        }

        public override bool RemoveTask(string url, IChacheLoadDone chacheLoadDone)
        {
            return false;
        }
        string GetPathTile(string url)
        {
            string fileName = Application.persistentDataPath + "/"+ string.Format(pathRootFolder+ Md5Utils.Md5Sum(url));
            return fileName;
        }

        public override float GetChacheSize() {
            return 0;
        }

        public override void Clear()
        {
            
        }

        public override bool RemoveOld()
        {
            return true;
        }
    }
}
