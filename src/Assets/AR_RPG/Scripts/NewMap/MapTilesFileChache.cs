/*
 * Stores tile images as files under persistentDataPath/TileCache/zoom/x/y.png, the same layout
 * MapTilesDownloader checks before downloading. SaveTile creates the zoom/x folder and writes the
 * bytes, LoadTile reads them back or returns null, and Clear deletes the whole TileCache folder.
 */
using System.IO;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    /// <summary>
    /// Кеширование тайлов на диск 
    /// </summary>
    public class MapTilesFileChache : MonoBehaviour
    {
        string pathRootFolder = "TileCache/";

        public virtual byte[] LoadTile(MapTilesDownloader.TileInfo info)
        {
            var filePath = GetPathTile(info);
            if (File.Exists(filePath))
            {
                return File.ReadAllBytes(filePath);
            }
            return null;
        }

        /// <summary>
        /// The recursive delete removes every tile and also MapTilesMemoryCache's
        /// tilesMemoryCache.dat, which sits in the same folder; failures are only logged.
        /// </summary>
        public virtual void Clear()
        {
           
            
                string fileRoot = Application.persistentDataPath + "/" + pathRootFolder;

            try
            {
                if (Directory.Exists(fileRoot))
                {
                    Directory.Delete(fileRoot, true);
                }
            }
            catch (System.Exception e)
            { Debug.LogException(e); }

         
           
        }

        /// <summary>
        /// Overwrites any existing file for the tile. IO errors are logged, not thrown, so in
        /// MapTilesDownloader.Update the loader still gets the bytes.
        /// </summary>
        public virtual void SaveTile(MapTilesDownloader.TileInfo info, byte[] bytes)
        {
            try
            {
                CreateDirectoryIfNeed(info);
                System.IO.File.WriteAllBytes(GetPathTile(info), bytes);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        string GetPathTile(MapTilesDownloader.TileInfo info)
        {
            string fileName = Application.persistentDataPath + "/" + string.Format(pathRootFolder + "{0}/{1}/{2}.png", info.zoom, info.x, info.y);
            return fileName;
        }

        void CreateDirectoryIfNeed(MapTilesDownloader.TileInfo info)
        {
            string localPath = Application.persistentDataPath + "/" + string.Format(pathRootFolder + "{0}/{1}", info.zoom, info.x);
            if (!Directory.Exists(localPath))
            {
                Directory.CreateDirectory(localPath);
            }
        }
    }
}
