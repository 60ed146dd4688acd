/*
 * Ends the step when the player comes within waitDistance of a stash or place with the given id,
 * checking every 0.1 seconds. The distance comes from the GPS position and
 * MapUtils.DistanceBetweenPointsKm, and stashes are searched before places.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using System.Collections;
    using UnityEngine;
    using Assets.AR_RPG.Scripts;
    using Assets.AR_RPG.Scripts.Map3d;
    using Assets.AR_RPG.Scripts.Map3d.Utils;
    using Assets.AR_RPG.Scripts.Utils;

    public class TSWaitDistanceObject : TutorialStepBase
    {
        public long id;
        public double waitDistance;
        /// <summary>
        /// Last measured distance, rewritten on each poll.
        /// </summary>
        public double dist;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            StartCoroutine(WaitMoveToObject());
        }

        private IEnumerator WaitMoveToObject()
        {
            while (true)
            {
                dist = GetDistToObject(id);

                // The test is strictly less than: with waitDistance 0.05, a distance of 0.05 keeps
                // waiting and 0.049 ends the step.
                if (waitDistance > dist)
                {
                    ExitStep();
                    yield break;
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        private double GetDistToObject(long id)
        {
            var posCharacter = new MapCoordinates();
            AccessController<PositionGPSController>.instance.GetLocation(ref posCharacter);

            var stashInfo = GlobalGameInfo.GetStashInfoById(id);
            if (stashInfo != null)
            {
                return MapUtils.DistanceBetweenPointsKm(posCharacter, new MapCoordinates(stashInfo.position.lat, stashInfo.position.lon));
            }

            var placeInfo = GlobalGameInfo.GetPlaceInfoById(id);
            if (placeInfo != null)
            {
                return MapUtils.DistanceBetweenPointsKm(posCharacter, new MapCoordinates(placeInfo.position.lat, placeInfo.position.lon));
            }

            // An id that is neither a stash nor a place yields 0, so any positive waitDistance
            // ends the step on the first check.
            return 0;
        }
    }
}
