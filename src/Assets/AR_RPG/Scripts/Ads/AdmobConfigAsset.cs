/*
 * Editable asset holding the AdMob settings read by the full-screen ad component. It stores test
 * device ids, app ids per platform, and separate rewarded unit ids for resurrection ads and money
 * ads.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Ads
{
    public class AdmobConfigAsset : ScriptableObject 
    {
        [Header("Ids test devices")]
        public string[] idsTestDevices;
        [Header("Application ids")]
        public string androidAppId = "YOUR_ADMOB_APP_ID";
        public string iosAppId = "YOUR_ADMOB_APP_ID";

        [Header("Full screen ads")]
        public string androidResurrectionVideoId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        public string iosResurrectionVideoId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        public string androidMoneyVideoId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        public string iosMoneyVideoId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        /// <summary>
        /// Unity does not serialize readonly fields, so this value cannot be changed in the asset.
        /// </summary>
        public readonly string unitInDebugFullVideoId = "ca-app-pub-3940256099942544/5224354917";
    }
}
