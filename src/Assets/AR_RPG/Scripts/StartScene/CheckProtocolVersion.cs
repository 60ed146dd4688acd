/*
 * Blocks an outdated client. CheckVersion compares the protocol number the server reported with
 * the one baked into the build. If the server's number is higher, it opens a modal whose only
 * button opens the store URL, and it returns false so the caller can stop. When no client info has
 * arrived yet, the check passes.
 */
using Assets.AR_RPG.Scripts.BuildInfo;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class CheckProtocolVersion : MonoBehaviour
    {
        public BuildInfoAsset buildInfoAsset;
        public ModalQuestionWindow modalErrorWindow;
        public LString messageL;
        
        public bool CheckVersion()
        {
            // Example: server protocol 5 against build protocol 4 fails; an equal or lower server
            // number passes.
            if (GameResources.clientInfo != null && GameResources.clientInfo.protocol > buildInfoAsset.protocol)
            {
                ShowWindowYouUsingOldVersion();
                return false;
            }
            return true;
        }

        private void ShowWindowYouUsingOldVersion()
        {
            modalErrorWindow.Show(messageL, false);
            // Only the centre button gets a caption, a fixed string rather than a localized one.
            modalErrorWindow.SetTextButtons(string.Empty,string.Empty,"Загрузить");
            modalErrorWindow.OnPressCenter = ()=>
            {
                OpenUrlMarket();
            };
        }

        private void OpenUrlMarket()
        {
            string url = string.Empty;
            // The Android store URL is opened whatever platform is running.
            url = GameResources.clientInfo.androidStoreUrl;
            Debug.Log(url);
            Application.OpenURL(url);
        }
    }
}
