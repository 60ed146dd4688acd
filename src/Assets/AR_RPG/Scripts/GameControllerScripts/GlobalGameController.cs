/*
 * Creates the persistent game root and brings up each subsystem controller in a fixed order. On
 * first access, the instance getter loads a prefab from Resources and instantiates it. That copy's
 * Awake sets the static field, so the getter can return it right after Instantiate. Any later copy
 * destroys itself in Awake, and the surviving copy is kept across scene loads. RestartGetInfo asks
 * the server for the player's own info, records the character ids and the active character, then
 * starts position sending again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Notification;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.PushNotification;
using Assets.AR_RPG.Scripts.Quests;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.AR_RPG.Scripts.GameControllerScripts.DailyAwardScripts;

namespace Assets.AR_RPG.Scripts.GameControllerScripts
{
    public class GlobalGameController : MonoBehaviour
    {
        public PositionGPSController positionController;
        public NetworkController networkController;
        public NotificationController gameNotificationController;
        public GameInformationDownloader gameInformationDownloader;
        public BanController banController;
        public DailyAwardConroller dailyAwardConroller;
        public TutorialController tutorialController;
        public BattleController battleController;
        public LabyrinthController labyrinthController;
        public ModalQuestionWindow modalQuestionWindow;
        public ConnectedFromAnotherDeviceController connectedFromAnotherDeviceController;
        public QuestsController questsController;
        public PushNotificationController pushNotificationController;

        /// <summary>
        /// Set only in the first copy's Awake; InitController relies on Unity running that Awake
        /// during Instantiate.
        /// </summary>
        private static GlobalGameController _instance;
        public static GlobalGameController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = InitController();
                }

                return _instance;
            }
        }

        public static GlobalGameController InitController()
        {
            // Runs on every call, even when an instance already exists.
            CustomImporters.Init();

            if (_instance == null)
            {
                var gameContext = Resources.Load<Transform>("Objects/GlobalGameController");
                Instantiate(gameContext);
            }

            return _instance;
        }

        private void Awake()
        {
            // A later copy is removed at once, and its Init never runs.
            if (_instance != null)
            {
                DestroyImmediate(this.gameObject);
                return;
            }

            _instance = this;

            DontDestroyOnLoad(this.gameObject);

            Init();
        }

        private void Init()
        {
            GlobalValues.Init();
            // Position sending starts before any controller below is initialised, and it is called
            // again after GetSelf succeeds.
            AfterLoad();
            MapTilesMemoryCache.instance.Start();
            
            // Battle, push and daily-award listeners are registered before the network controller
            // is initialised; game information download starts last.
            battleController.Init();
            pushNotificationController.Init();
            dailyAwardConroller.Init();
            networkController.Init();
            positionController.Init();
            gameNotificationController.Init();
            connectedFromAnotherDeviceController.Init();
            questsController.Init();
            banController.Init();
            tutorialController.Init();
            labyrinthController.Init();
            gameInformationDownloader.StartLoadInfo();
        }

        public void RestartGetInfo()
        {
            StartCoroutine(GetSelfInfo());
        }

        private IEnumerator GetSelfInfo()
        {
            var paramsRequest = new GetSelf.Params();
            var command = new GetSelf(paramsRequest);
            yield return NetworkController.SendBackToReplyByEnumerator<GetSelf.Reply>(command, (GetSelf.Reply reply) =>
                 {
                     // On a server error the error window is shown, and nothing is recorded or
                     // restarted.
                     if (reply.error != ErrorCodes.NO_ERROR)
                     {
                         modalQuestionWindow.ShowReplyErrorWindow(reply, null);
                     }
                     else
                     {
                         // Character ids are added and activeCharacterId is set only when slots is
                         // present; with null slots the active id keeps its old value.
                         if (reply.slots != null)
                         {
                             var characterIds = reply.slots.Select(x => x.character.objectId);
                             foreach (var characterId in characterIds)
                             {
                                 GlobalGameInfo.playerCharacterIds.Add(characterId);
                             }
                             GlobalGameInfo.activeCharacterId = reply.activeCharacterId;
                         }

                         AfterLoad();
                     }
                 });

        }

        private void AfterLoad()
        {
            positionController.StartSendPosition();
        }
    }
}
