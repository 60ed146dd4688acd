/*
 * Switches between the virtual ground with a skybox and the VR camera view, and stores the choice
 * in SavedSettings. Both directions return early when already in the requested state, so settings
 * are saved only on a real change. SwitchToSaveStat applies the stored choice, and
 * OnSwitchGroundSkybox flips the current one.
 */
using Assets.AR_RPG.Scripts.SavePrefs;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class ArGroundSwitch : MonoBehaviour
    {
        public Transform vrCamera;
        public Camera gyroCamera;

        public ArGround arGround;

        public void ShowGround(bool force = false)
        {
            if (arGround.IsShow)
            {
                return;
            }
            arGround.IsShow = true;
            vrCamera.gameObject.SetActive(false);
            // A skybox clear lets the ground scene fill the background. The Depth clear used when
            // hiding only clears depth, so the gyro camera draws over the VR camera's image.
            gyroCamera.clearFlags = CameraClearFlags.Skybox;
            SavedSettings.isEnableArGround = true;
            SavedSettings.Save();
        }

        public void HideGround()
        {
            if (arGround.IsShow == false)
            {
                return;
            }

            arGround.IsShow = false;

            vrCamera.gameObject.SetActive(true);
            gyroCamera.clearFlags = CameraClearFlags.Depth;
            SavedSettings.isEnableArGround = false;
            SavedSettings.Save();
        }

        public void OnSwitchGroundSkybox()
        {
            if (!arGround.IsShow)
            {
                ShowGround(false);
            }
            else
            {
                HideGround();
            }
        }

        public void SwitchToSaveStat()
        {
            if (SavedSettings.isEnableArGround)
            {
                ShowGround(false);
            }
            else
            {
                HideGround();
            }
        }
    }
}
