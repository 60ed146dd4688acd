/*
 * Static front for a single ImageFromWeb: the first call creates a GameObject holding both this
 * component and an ImageFromWeb, marked to survive scene loads, and every public method forwards
 * to that ImageFromWeb.
 */
using UnityEngine;
using UnityEngine.Networking;
using Assets.AR_RPG.Scripts.Utils.SaveLoadResources;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class ImageDowloader:MonoBehaviour
    {
        private static ImageDowloader _instance; 
        private ImageFromWeb imageFromWeb;
        private static ImageDowloader instance
        {
            get
            {
                return GetDownloader();
            }
        }

        /// <summary>
        /// Lazily creates the shared object; it is rebuilt only if _instance becomes null, for
        /// example after the GameObject is destroyed.
        /// </summary>
        private static ImageDowloader GetDownloader()
        {
            if (_instance == null)
            {
                GameObject g = new GameObject("ImageDowloader");
                _instance = g.AddComponent<ImageDowloader>();
                // _instance is already assigned here, so reading the instance property returns it
                // instead of creating a second object.
                instance.imageFromWeb = g.AddComponent<ImageFromWeb>();
                DontDestroyOnLoad(g);
            }
            return _instance;
        }

        public static void StartUnloadUnusedAssets()
        {
            instance.imageFromWeb.StartUnloadUnusedAssets();
        }

        public static void ForceClearCache()
        {
            instance.imageFromWeb.ForceClearCache();
        }

        public static void StartClearCacheIfMax()
        {
            instance.imageFromWeb.StartClearCacheIfMax();
        }

        public static Sprite GetFromCache(string url)
        {
            return instance.imageFromWeb.GetFromCache(url);
        }

        public static void LoadImage(string url, System.Action<Sprite, bool> OnLoad)
        {
            instance.imageFromWeb.LoadImage(url, OnLoad);
        }

        public static bool StopLoad(string url)
        {
            Debug.Log("Stop task: " + url);
            return instance.imageFromWeb.RemoveTask(url);
        }

        public static bool StopLoad(System.Action<Sprite, bool> OnLoad)
        {
            // Without this guard a null callback would match tasks that were started with no
            // callback and cancel them.
            if (OnLoad == null) return false;
            return instance.imageFromWeb.RemoveTask(OnLoad);
        }

        public static void StopAllLoading()
        {
            instance.imageFromWeb.StopLoading();
        }
    }
}
