/*
 * Chooses how the AR camera is rotated whenever this object is enabled. Both the gyroscope
 * controller and the touch rotation are turned off first, then exactly one of them is turned on.
 * Touch rotation is used when the device lacks a gyroscope or the saved setting disables it.
 * Otherwise the gyroscope path restores the saved ground state and shows the ground-switch button.
 */
using Assets.AR_RPG.Scripts.Map3d.GestureRecognition;
using Assets.AR_RPG.Scripts.SavePrefs;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class RotateController : MonoBehaviour
    {
        public GyroController gyroController;
        public TouchRotateArCamera arRotateCamera;

        public ArGroundSwitch arGroundSwitch;

        public Transform buttonSwitchGround;

        private void OnEnable()
        {
            gyroController.enabled = false;
            arRotateCamera.enabled = false;

            if (!GlobalValues.isSupportGyroscope || !SavedSettings.isEnableGyroscope)
            {
                EnableTouchScroll();
            }
            else
            {
                EnableGyro();
            }
        }

        public void EnableGyro()
        {
            arGroundSwitch.SwitchToSaveStat();
            buttonSwitchGround.gameObject.SetActive(true);
            gyroController.enabled = true;
        }

        private void EnableTouchScroll()
        {
            buttonSwitchGround.gameObject.SetActive(false);
            arRotateCamera.enabled = true;
            arGroundSwitch.ShowGround(true);
        }
    }
}
