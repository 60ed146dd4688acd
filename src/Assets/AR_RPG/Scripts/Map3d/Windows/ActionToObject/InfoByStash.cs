/*
 * Drives the object-action window for a stash as a hold-to-inspect action. OnStartPress and
 * OnEndPress set a flag, and the per-frame hook counts the held time into the progress bar. After
 * timeUpStash seconds of continuous hold, the marker is handed to the capture handler and the
 * window closes. The delayed update rebuilds the text and blocks the action while the stash is on
 * cooldown or out of range.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject
{
    public class InfoByStash : InfoGameMarkerBase
    {
        /// <summary>
        /// True between press start and release; also cleared when the hold completes or the stash
        /// becomes blocked.
        /// </summary>
        bool isStartPress;
        float currentTimeUpStash = 0;
        /// <summary>
        /// Number of seconds the button must be held, 3 here.
        /// </summary>
        float timeUpStash = 3;

        protected override void StartUpdate()
        {
            windowActionToObject.SetButtonText(Localization.Localization.GetCommon("inspect"));
            windowActionToObject.ShowProgressBar();
        }

        public override void CustomUpdateDelay()
        {
            var itemStashInfo = GlobalGameInfo.GetStashInfoById(this.objectId);
            if (itemStashInfo != null)
            {
                UpdateInfo(itemStashInfo);
            }
            else {
                windowActionToObject.OnPressButtonClose();
            }

        }

        public override void OnStartPress()
        {
            isStartPress = true;
        }

        public override void OnEndPress()
        {
            isStartPress = false;
        }

        public override void CustomUpdateEvetFrame()
        {
            if (isStartPress)
            {
                currentTimeUpStash += Time.deltaTime;
                // Releasing at any point resets the timer to 0 in the else branch, so the hold
                // must be continuous; after 1.5 s of holding the bar shows 0.5.
                if (currentTimeUpStash > timeUpStash)
                {
                    currentTimeUpStash = 0;
                    // Clearing the flag before the action keeps a still-held button from starting
                    // a new count toward a second capture.
                    isStartPress = false;

                    OnObjectAction();
                }
            }
            else
            {
                currentTimeUpStash = 0;
            }

            // Runs every frame, so a released or completed hold shows the bar at 0.
            windowActionToObject.progressLine.SetProgress(currentTimeUpStash / timeUpStash);
        }

        private void OnObjectAction()
        {
            GameMarkerBase marker = windowActionToObject.mapMarkers.GetMarkerToId(this.objectId);
            windowActionToObject.actionToObjectHandler.OnCaptureMarkerAction(marker);

            windowActionToObject.Hide();
        }

        private void UpdateInfo(StashInfo stash)
        {
            windowActionToObject.DisableAvatar();
            windowActionToObject.headerText.text = Localization.Localization.GetCommon("cache");
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(Localization.Localization.GetCommon("type") + ": " + Localization.Localization.GetByEnum(stash.subType.ToString()));

            var stashMarkerByGameMarkers = windowActionToObject.mapMarkers.GetMarkerToId(this.objectId);
            if (stashMarkerByGameMarkers != null)
            {
                int distance = (int)(stashMarkerByGameMarkers.distanceToPlayerKm * 1000);
                // Unlike the character and power place texts, the distance here gets no plus sign
                // above 1000 m.
                builder.Append(Localization.Localization.GetCommon("distance") + ": " + distance + " м");

                // The marker for a stash id must be a StashMarker; any other marker type makes
                // this cast throw.
                StashMarker stashMarker = (StashMarker)stashMarkerByGameMarkers;
                double timeBlockSeconds = stashMarker.GetTimeBlock();
                string blockStashString = string.Empty;
                // A positive remaining block time produces a cooldown message, with the time
                // formatted by TimeSpanToStringFormater.
                if (timeBlockSeconds > 0)
                {
                    System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(timeBlockSeconds);
                    string timeStr = Scripts.Utils.TimeSpanToStringFormater.FormatForZero(timeSpan);
                    blockStashString = "<color=#808080ff>" + Localization.Localization.GetCommon("can_get_cache") + ": \n" + timeStr + " </color>";
                }

                if (!MapUtils.CheckActionDistance(stashMarkerByGameMarkers))
                {
                    // Out of range overwrites the cooldown message, so only the range message
                    // shows when both apply.
                    blockStashString = "<color=#808080ff>" + Localization.Localization.GetCommon("aim_too_far") + "</color>";
                }

                if (!string.IsNullOrEmpty(blockStashString))
                {
                    // Clearing the flag cancels a hold in progress, and the next frame resets the
                    // progress to 0.
                    this.isStartPress = false;
                    windowActionToObject.HideButton();
                    windowActionToObject.HideProgressBar();
                    windowActionToObject.descriptionAndProgress.text = blockStashString;
                }
                else
                {
                    windowActionToObject.ShowProgressBar();
                    windowActionToObject.ShowButton();
                    // Clearing the text removes an earlier block message once the stash becomes
                    // available.
                    windowActionToObject.descriptionAndProgress.text = string.Empty;
                }
            }
            else
            {
                // Without a marker only the button is disabled; the progress bar and its text keep
                // their last state.
                windowActionToObject.HideButton();
            }

            windowActionToObject.description.text = builder.ToString();
        }
    }
}
