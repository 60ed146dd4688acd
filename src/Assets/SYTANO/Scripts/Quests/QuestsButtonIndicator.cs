/*
 * Keeps a marker on the quests button in step with the current character's quest book. The marker
 * shows while the book is missing or not yet activated, and hides once it is activated. The check
 * runs on enable and again whenever the API updater raises a quest-book or character-info update,
 * since either can change the book's state. Pressing the button logs an analytics event and asks
 * QuestsController to activate quests.
 */
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Quests
{
    public class QuestsButtonIndicator : MonoBehaviour
    {
        /// <summary>
        /// The object whose active state is the marker; it must be assigned or CheckMark throws.
        /// </summary>
        public Transform rootMark;

        public QuestsButtonIndicator()
        {
        }

        private void Awake()
        {
            // These are static events, so the matching unsubscribes in OnDestroy stop a destroyed
            // indicator from still being called.
            UpdateObjectsFromApi.OnUpdateQuestsBook += OnUpdateQuestsBook;
            UpdateObjectsFromApi.OnUpdateCharInfo += OnUpdateCharInfo;
        }

        private void OnDestroy()
        {
            UpdateObjectsFromApi.OnUpdateQuestsBook -= OnUpdateQuestsBook;
            UpdateObjectsFromApi.OnUpdateCharInfo -= OnUpdateCharInfo;
        }

        private void OnUpdateCharInfo(long l, DataFromApi.CharInfo charInfo)
        {
            CheckMark();
        }

        private void OnUpdateQuestsBook(DataFromApi.CharInfo info)
        {
            CheckMark();
        }

        private void OnEnable()
        {
            CheckMark();
        }

        private void CheckMark()
        {
            var info = GlobalGameInfo.currentPlayerCharacterInfo;

            // With no character info or no quest book yet, the marker stays on, as before the
            // first character update arrives.
            if (info != null && info.questBook != null)
            {
                ActivateMark(!info.questBook.activated);
            }
            else
            {
                ActivateMark(true);
            }
        }

        private void ActivateMark(bool isActivate)
        {
            rootMark.gameObject.SetActive(isActivate);
        }

        public void OnPressButton()
        {
            UnityAnalytics.SendStringEvent("open_quest_window");
            // Activation and opening the window happen later in QuestsController, once the server
            // replies.
            QuestsController.ActivateQuest();
        }
    }
}
