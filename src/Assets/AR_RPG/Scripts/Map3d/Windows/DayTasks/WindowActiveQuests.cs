/*
 * Modal window listing the player's quests with a countdown to the quest book's renewal.
 * ShowWindow opens it, and UpdateWindow fills the scroller from the current character's quest
 * book. UpdateWindow then starts a coroutine that recomputes the countdown once per second while
 * the object stays active.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.DayTasks
{
    public class WindowActiveQuests : ModalWindowBase
    {
        public WindowActiveQuestsScroller windowActiveQuestsScroller;
        public TextMeshProUGUI timerText;

        public void ShowWindow()
        {            
            Show();
            UpdateWindow();
        }

        public void UpdateWindow()
        {
            var characterInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            // Both the character and its quest book must be loaded; otherwise UpdateWindow throws
            // before touching the list.
            if (characterInfo == null)
                throw new NullReferenceException("GlobalGameInfo.currentPlayerCharacterInfo == null");
            if (characterInfo.questBook == null)
                throw new NullReferenceException("GlobalGameInfo.currentPlayerCharacterInfo.questBook == null");

            CreateQuests(characterInfo);
        }

        private void CreateQuests(CharInfo charInfo)
        {
            windowActiveQuestsScroller.SetInfo(charInfo.questBook.quests);

            StartCoroutine(UpdateTimeLiveToDelay());
        }

        private void UpdateTime()
        {
            var characterInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            var questBook = characterInfo.questBook;
            long renewVia = questBook.renewVia;
            // The remaining time is renewVia seconds minus the time since datatime: renewVia 3600
            // with 600 s elapsed gives 3000 s, a 50-minute countdown.
            var elapsed = DateTime.Now - questBook.datatime;
            double secondsToRefresh = renewVia - elapsed.TotalSeconds;

            if (secondsToRefresh > 0)
            {
                TimeSpan timeSpan = TimeSpan.FromSeconds(secondsToRefresh);
                timerText.text = TimeSpanToStringFormater.FormatWithoutDays(timeSpan);
            }
            else
            {
                // Once the renewal time has passed, the timer text is cleared instead of showing a
                // negative value.
                timerText.text = string.Empty;
            }
        }

        private IEnumerator UpdateTimeLiveToDelay()
        {
            while (true)
            {
                UpdateTime();
                yield return new WaitForSeconds(1f);
            }
        }

    }
}
