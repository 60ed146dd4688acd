/*
 * A modal window whose handlers hand sharing to shareTextImage; OnSharing closes the window first,
 * while OnSharingInPowerPlace leaves it open.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class ModalSharingWindow : ModalWindowBase
    {
        public ShareTextImage shareTextImage;

        public void OnSharing()
        {
            Hide();
            shareTextImage.ShareFromMainScene();
        }

        public void OnSharingInPowerPlace()
        {
            shareTextImage.ShareFromPowerPlace();
        }
    }
}
