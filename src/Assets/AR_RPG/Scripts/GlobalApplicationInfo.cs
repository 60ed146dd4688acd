/*
 * Static version and build date strings; the getters return whatever was last assigned, or null
 * before that.
 */
using Assets.AR_RPG.Scripts.Utils;
using ImageAndVideoPicker;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts
{
    public class GlobalApplicationInfo
    {
        public static string version;

        public static string dateBuild;

        public static string GetVersion()
        {
            return version;
        }

        public static string GetDateBuild()
        {
            return dateBuild;
        }
    }
}
