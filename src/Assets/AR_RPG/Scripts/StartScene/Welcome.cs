/*
 * Start shows the agreement window unless it was accepted on an earlier run. Once it is accepted,
 * or at once if it already was, StartLoad enables enableAfterLoad and asks IntermediateLoading to
 * begin. Acceptance is stored in SavedSettings so later launches skip the window.
 * ShowWindowLimitArea uses the same show-once pattern for the area-limit notice.
 */
using System;
using UnityEngine;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class Welcome:MonoBehaviour
    {
        public Transform enableAfterLoad;
        
        public IntermediateLoading intermediateLoading;
        public WindowLimitOnArea windowLimitOnArea;
        public WindowWelcome windowWelcome;

        private void Start()
        {
            ShowWindowWelcome(StartLoad);
        }

        public void StartLoad()
        {
            // The object is enabled before loading begins.
            this.enableAfterLoad.gameObject.SetActive(true);
           
           intermediateLoading.StartLoading();
        }
        
        private void ShowWindowLimitArea(Action OnEnd)
        {
            // The flag is saved before OnEnd runs, so the notice appears only once across
            // launches.
            if (!SavedSettings.isAlreadyShownWindowLimitOnArea)
            {
                windowLimitOnArea.OnCloseButton = () =>
                {
                    SavedSettings.isAlreadyShownWindowLimitOnArea = true;
                    SavedSettings.Save();
                    if (OnEnd != null)
                    {
                        OnEnd();    
                    }
                };
                windowLimitOnArea.ShowWindow();
            }
            else
            {
                if (OnEnd != null)
                {
                    OnEnd();
                }
            }
        }
        
        private void ShowWindowWelcome(Action OnEnd)
        {
            if (!SavedSettings.isAgreementAccepted)
            {
                // Analytics events mark both the showing of the agreement and its acceptance.
                UnityAnalytics.SendStringEvent("show_agreement_window");
                windowWelcome.ShowWindow(() =>
                {
                    UnityAnalytics.SendStringEvent("accepted_agreement_window");
                    // Acceptance is saved before continuing, so the next launch goes straight to
                    // loading.
                    SavedSettings.isAgreementAccepted = true;
                    SavedSettings.Save();
                    if (OnEnd != null)
                    {
                        OnEnd();
                    }
                });
            }
            else
            {
                if (OnEnd != null)
                {
                    OnEnd();
                }
            }
        }
    }
}
