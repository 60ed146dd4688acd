/*
 * Shows a countdown as MM:SS in a UI Text. SetTimerInfo takes the server's remaining seconds and
 * subtracts the time that has passed since the data was stamped. UpdateTimer then records that
 * result with the current wall-clock moment as an anchor. Update redraws from that anchor about
 * every timeUpdate seconds until StopTimer clears isTimerPlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static ServerTypes;


namespace Assets.Labyrinth.Scripts.Labyrinth
{
    public class LabyrinthTimer : MonoBehaviour
    {
        public Text textInTimer;

        public float current { get; private set; }
        private DateTime nowTime;
        private bool isLanchAction;

        private float timeUpdate= 0.1f;
        private float currentUpdate;

        private bool isTimerPlay;
        public void SetTimerInfo(LabyrinthData durationTotalData)
        {
            isTimerPlay = true;
            // Seconds since the data was stamped. For example, a timeout of 300 stamped 20 s ago
            // leaves 280.
            var removeTime = (float)(DateTime.Now - durationTotalData.dateTimeSet).TotalSeconds;

            Debug.Log(removeTime);
            UpdateTimer(durationTotalData.timeout.current - removeTime);
        }

        void UpdateTimer(float current)
        {
            this.nowTime = DateTime.Now;
            this.current = current;
        }

        void Update()
        {
            this.currentUpdate -= Time.deltaTime;
            // currentUpdate starts at 0 and keeps falling while stopped, so the first frame after
            // SetTimerInfo redraws at once.
            if (this.currentUpdate <= 0 && isTimerPlay)
            {
                this.currentUpdate = this.timeUpdate;

                var removeTime = DateTime.Now - nowTime;

                var curTime = this.current - removeTime.TotalSeconds;

                // Clamped so an expired timer shows 00:00 instead of a negative span.
                if (curTime<0d)
                {
                    curTime = 0;
                }

                var timeSpan = TimeSpan.FromSeconds(curTime);

                // TimeSpan.Minutes leaves out whole hours, so 3,700 seconds left shows as 01:40.
                this.textInTimer.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            }

        }

        public void StopTimer()
        {
            isTimerPlay = false;
        }
    }
}
