/*
 * Builds the label text once in Awake from up to three optional parts, in fixed order: version,
 * protocol and server name. Example: Android version 1.2, build 34 and protocol 7 give "v.1.2.34"
 * and "p.7" on two lines. With the version turned off, the text starts with a newline.
 */
using Assets.AR_RPG.Scripts.BuildInfo;
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class VersionLabel:MonoBehaviour
    {
        public TextMeshProUGUI labelText;
        public BuildInfoAsset buildInfoAsset;
        public bool isShowVersion;
        public bool isShowProtocolVersion;
        public bool isShowServerUrl;

        void Awake()
        {
            string versionText = string.Empty;
            if (isShowVersion)
            {
                versionText += GetVersion();
            }

            if (isShowProtocolVersion)
            {
                versionText += "\np." + buildInfoAsset.protocol;
            }

            if (isShowServerUrl)
            {
                 versionText += "\ngameserver.example";
            }
            
            labelText.text = versionText;
        }


        private string GetVersion()
        {
            // Android shows the version plus the cloud build number; every other platform shows
            // the iOS version alone.
            return Application.platform == RuntimePlatform.Android ? ("v." + buildInfoAsset.androidVersion+"."+ buildInfoAsset.cloudeBuildNumber) : ("v." + buildInfoAsset.iOSVersion);
        }
    }
}
