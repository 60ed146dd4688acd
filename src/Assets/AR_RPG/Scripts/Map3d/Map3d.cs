/*
 * Switches the 3D map view on and off together with the player object and player camera, and
 * enables the gyroscope when it wakes.
 */
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Map3d.Gps;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class Map3d : MonoBehaviour
    {
        public Transform player;
        public Transform cameraPlayer;
        private void Awake()
        {
            Input.gyro.enabled = true;
        }

        /// <summary>
        /// Toggling all three together keeps the player and camera in step with the map's
        /// visibility.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            player.gameObject.SetActive(true);
            cameraPlayer.gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            player.gameObject.SetActive(false);
            cameraPlayer.gameObject.SetActive(false);
        }
    }
}
