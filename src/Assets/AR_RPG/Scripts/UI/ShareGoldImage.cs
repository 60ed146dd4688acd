/*
 * Shows the gold image only when the social_share cooldown has run out. The global account info is
 * checked every timeUpdate seconds, and also whenever an account update event arrives.
 */
using System;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class ShareGoldImage : MonoBehaviour
    {
        public Image imageGold;
        private float timeCurrent;
        public float timeUpdate = 1;
        
        private void OnAccountUpdate(AccountInfoEvent accountInfo)
        {
            if (accountInfo != null)
            {
                if (accountInfo.cooldowns != null)
                {
                    foreach (var cooldown in accountInfo.cooldowns)
                    {
                        if (cooldown.key == "social_share")
                        {
                            // The server's timeLeft counts from accountInfo.nowTime, so the local
                            // time passed since then is subtracted: timeLeft 300 with 120 s
                            // elapsed leaves 180, and the image is hidden.
                            var timeAll = DateTime.Now - accountInfo.nowTime;
                            var timeBeforeShare =
                                cooldown.timeLeft - timeAll.TotalSeconds;

                            if (timeBeforeShare > 0)
                            {
                                imageGold.enabled = false;
                                return;
                            }
                        }
                    }
                }
            }

            // Reached with null info, with no cooldowns, or with no unexpired social_share entry.
            imageGold.enabled = true;
        }

        private void Update()
        {
            // timeCurrent starts at 0, so the first frame checks at once.
            timeCurrent -= Time.deltaTime;
            if (timeCurrent <= 0)
            {
                timeCurrent = timeUpdate;
                OnAccountUpdate(GlobalGameInfo.accountInfo);
            }
        }

        private void Awake()
        {
            UpdateObjectsFromApi.OnAccountUpdate += OnAccountUpdate;
        }

        private void OnDestroy()
        {
            UpdateObjectsFromApi.OnAccountUpdate -= OnAccountUpdate;
        }
    }
}
