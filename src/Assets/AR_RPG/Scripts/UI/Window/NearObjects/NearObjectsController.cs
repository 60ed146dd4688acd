/*
 * Routes presses in the near-objects window into a tracked-object selection. The selection drives
 * the player marker's direction arrow, the distance readout and the list highlight. Pressing a
 * different item starts tracking it. Pressing the highlighted item again stops tracking. Each
 * frame the controller also drops the selection once the distance readout reports the object
 * within its use range.
 */
using System;
using UnityEngine;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
    public class NearObjectsController : MonoBehaviour
    {
        public WindowNearObjects windowNearObjects;
        public PlayerCharacterMarker playerCharacterMarker;
        public NearObjectsDistanceSelectObject nearObjectsDistanceSelectObject;

        public Action<long> OnPressObject;

        void Awake()
        {
            // Wired in Awake so presses are routed before any Start or user input can reach the
            // window.
            windowNearObjects.OnPressItem = OnSelectNearestObject;
        }

        public void OnShowNearestObjects()
        {
            UnityAnalytics.SendStringEvent("show_window_nearest_objects");
            windowNearObjects.ShowWindow();
        }

        /// <summary>
        /// OnPressObject fires first with the raw id, whether or not the selection then changes.
        /// For example, with item 5 highlighted, pressing 7 tracks 7 only if the window reports 7
        /// as not usable, while pressing 5 again clears tracking.
        /// </summary>
        public void OnSelectNearestObject(long idSelect)
        {
            if(OnPressObject != null)
            {
                OnPressObject(idSelect);
            }

            // Comes from the scroller items' highlight flags, so -1 also covers a highlighted
            // object that has left the list.
            var idNowSelect = windowNearObjects.GetIdSelectItem();

            if (idNowSelect == -1 || idSelect != idNowSelect)
            {
                var isCan = windowNearObjects.IsCanUseObject(idSelect);
                // A usable object is not tracked; the selection stays as it was.
                if (!isCan)
                {
                    playerCharacterMarker.SetIdObjectArrowDirection(idSelect);
                    nearObjectsDistanceSelectObject.SetIdObject(idSelect);
                    windowNearObjects.SetSelectId(idSelect);
                    // NearObjectsDistanceSelectObject reads this shared id in its Update, so the
                    // readout follows the new target from here on.
                    GlobalGameInfo.trackedObjectId = idSelect;
                }
            }
            else
            {
                idSelect = -1;
                Stop();
                GlobalGameInfo.trackedObjectId = -1;
            }
            // Called directly so a target already in range is cleared in the same press.
            Update();
        }

        /// <summary>
        /// Clears the arrow (GlobalGameInfo.trackedObjectId), the distance readout and the list
        /// highlight.
        /// </summary>
        void Stop()
        {
            playerCharacterMarker.SetIdObjectArrowDirection(-1);
            nearObjectsDistanceSelectObject.SetIdObject(-1);
            windowNearObjects.SetSelectId(-1);
        }

        /// <summary>
        /// Clears leftover arrow, readout and highlight when the component is re-enabled with
        /// nothing tracked.
        /// </summary>
        void OnEnable()
        {
            if (GlobalGameInfo.trackedObjectId == -1)
            {
                Stop();
            }
        }

        /// <summary>
        /// Stop leaves GlobalGameInfo.trackedObjectId unchanged, so only the visuals are cleared
        /// here.
        /// </summary>
        void Update()
        {
            if(nearObjectsDistanceSelectObject.isDistanceUse)
            {
                Stop();
            }
        }
    }
}
