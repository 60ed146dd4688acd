/*
 * Runs a callback with the current player's character as soon as it is available. The constructor
 * checks the global info at once and, if it is present, invokes the callback synchronously before
 * returning. Otherwise it subscribes to the static update event. The first update unsubscribes
 * before invoking, so the callback runs only once, and OnDisconnect lets the owner cancel the
 * wait.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;

namespace Assets.AR_RPG.Scripts.Base
{
    /// <summary>
    ///     Класс, который при загрузке получает данные о персонаже и выполняет переданный метод с этим персонажем
    /// </summary>
    public class ActionWaitInitCharInfo
    {
        private readonly Action<CharInfo> OnCharInit;

        public ActionWaitInitCharInfo(Action<CharInfo> OnCharInit)
        {
            this.OnCharInit = OnCharInit;
            CheckCharInfo();
        }

        private void Init(CharInfo charInfo)
        {
            if (OnCharInit != null)
            {
                OnCharInit(charInfo);
            }
        }

        private void CheckCharInfo()
        {
            GlobalGameController.InitController();

            if (GlobalGameInfo.currentPlayerCharacterInfo != null)
            {
                Init(GlobalGameInfo.currentPlayerCharacterInfo);
            }
            else
            {
                // The static event holds a reference to this instance until it fires or
                // OnDisconnect is called.
                UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateCurrentPlayerCharInfo;
            }
        }

        private void OnUpdateCurrentPlayerCharInfo(CharInfo charInfo)
        {
            OnDisconnect();
            Init(charInfo);
        }

        public void OnDisconnect()
        {
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateCurrentPlayerCharInfo;
        }
    }
}
