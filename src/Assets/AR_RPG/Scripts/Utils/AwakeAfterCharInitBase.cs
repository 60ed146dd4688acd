/*
 * Delays scene setup in subclasses until both the current player's character info and the
 * downloaded game data are available. Awake goes straight on when the character info exists;
 * otherwise it subscribes to the character update event. The handler then runs InitSceneAwake if
 * the download succeeded, or waits for the download-finished event, which re-enters Awake.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils {
    public abstract class AwakeAfterCharInitBase : MonoBehaviour {
        private void Awake() {
            GlobalGameController.InitController();
            if (GlobalGameInfo.currentPlayerCharacterInfo != null) {
                OnUpdateChar(GlobalGameInfo.currentPlayerCharacterInfo);
            } else {
                UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateChar;

            }
        }

        void OnUpdateChar(CharInfo charInfo) {
            // Unsubscribes first, so each subscription delivers at most one call.
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateChar;
            if (GlobalGameController.instance.gameInformationDownloader.isLoadOk) {
                InitSceneAwake();
            } else {
                GlobalGameController.instance.gameInformationDownloader.OnFinishedDownlodJsons += OnFinishedDownlodJsons;
            }
        }

        /// <summary>
        /// Repeats the whole Awake check rather than calling InitSceneAwake directly.
        /// </summary>
        void OnFinishedDownlodJsons() {
            Awake();
        }

        private void OnDestroy() {
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateChar;
        }

        protected abstract void InitSceneAwake();
    }
}
