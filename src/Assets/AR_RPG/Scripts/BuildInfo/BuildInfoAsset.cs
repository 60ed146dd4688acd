/*
 * Asset holding build metadata; the iOS version is read live from Application.version, while
 * protocol defaults to 9999 unless set in the asset.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.BuildInfo
{
    public class BuildInfoAsset : ScriptableObject
    {
        public string dateBuild;

        public int protocol = 9999;

        //Ios
        public string iOSVersion => Application.version;

        public string androidVersion;

        public int cloudeBuildNumber;
    }
}
