/*
 * Shows the player's distance in metres to the object in GlobalGameInfo.trackedObjectId and hides
 * its root when nothing is tracked. The value refreshes every delayUpdate seconds. Stashes are
 * looked up before places. isDistanceUse is raised when the object is closer than the stash
 * clean-out or place creation range (both in km) or cannot be found. NearObjectsController polls
 * that flag to clear the selection.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
    public class NearObjectsDistanceSelectObject : MonoBehaviour
    {
        public float delayUpdate = 0.5f;
        public Text textDistance;
        public Transform root;
        public bool isDistanceUse;

        /// <summary>
        /// Countdown in seconds to the next refresh; zero or below means refresh on the next
        /// Update.
        /// </summary>
        float timeUpdate;
        int distance = 0;

        void Awake()
        {
            SetIdObject(-1);
        }

        /// <summary>
        /// The id argument is not read; the target always comes from
        /// GlobalGameInfo.trackedObjectId. Zeroing the timer and running Update makes the refresh
        /// happen at once.
        /// </summary>
        public void SetIdObject(long id)
        {
            timeUpdate = 0;
            isDistanceUse = false;
            textDistance.text = string.Empty;
            Update();
        }

        void Update()
        {
            if (GlobalGameInfo.trackedObjectId != -1)
            {
                if (timeUpdate <= 0)
                {
                    root.gameObject.SetActive(true);
                    timeUpdate = delayUpdate;
                    var playerLocation = new MapCoordinates();
                    AccessController<PositionGPSController>.instance.GetLocation(ref playerLocation);
                    // A stash match wins when the same id also exists among places.
                    var stash = GlobalGameInfo.GetStashInfoById(GlobalGameInfo.trackedObjectId);
                    if (stash != null)
                    {
                        distance = GetDistanceToPlayerM(playerLocation, stash.position);
                        textDistance.text = distance + " м";
                        // Metres become km for the comparison, e.g. 120 m gives 0.12, which is
                        // within a 0.15 km threshold.
                        isDistanceUse = GlobalValues.stashCleanOutDistanceKm > (distance * 0.001);
                        // Returning skips the decrement below, so the full delay starts counting
                        // on the next frame.
                        return;
                    }
                    else
                    {
                        var place = GlobalGameInfo.GetPlaceInfoById(GlobalGameInfo.trackedObjectId);
                        if (place != null)
                        {
                            distance = GetDistanceToPlayerM(playerLocation, place.position);
                            textDistance.text = distance + " м";
                            isDistanceUse = GlobalValues.placeCreateDistanceKm > (distance * 0.001);
                            return;
                        }
                        else
                        {
                            // An id that is neither stash nor place counts as in range, which
                            // makes the controller clear the selection.
                            isDistanceUse = true;
                        }
                    }
                }
                timeUpdate -= Time.deltaTime;
            }
            else
            {
                root.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Truncates to whole metres, e.g. 0.1234 km gives 123. A null position gives 0, which
        /// falls inside any positive range.
        /// </summary>
        public int GetDistanceToPlayerM(MapCoordinates playerLocation, GeoPosition positionObject)
        {
            if (positionObject != null)
            {
                var point = new MapCoordinates(positionObject.lat, positionObject.lon);
                var km = MapUtils.DistanceBetweenPointsKm(point, playerLocation);
                return (int)(km * 1000);
            }
            return 0;
        }
    }
}
