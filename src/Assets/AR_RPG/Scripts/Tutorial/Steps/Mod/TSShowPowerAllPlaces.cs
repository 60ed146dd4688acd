/*
 * Connects or disconnects the static place-info callback on AccumuletePowerPlaceInfo, routing each
 * received PlaceInfo to UpdateObjectsFromApi.OnPlaceInfoEvent, and then ends at once.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.DataFromApi;
    using UnityEngine;

    public class TSShowPowerAllPlaces : TutorialStepBase
    {
        public bool isConnect = true;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            if (isConnect)
            {
                // Plain assignment, so it replaces any handler set earlier; the refresh is
                // requested only after the handler is in place.
                AccumuletePowerPlaceInfo.OnUpdatePlaceInfo = OnUpdatePlaceInfo;
                AccumuletePowerPlaceInfo.UpdateAllInfo();
            }
            else
            {
                AccumuletePowerPlaceInfo.OnUpdatePlaceInfo = null;
            }

            ExitStep();
        }

        private void OnUpdatePlaceInfo(PlaceInfo placeInfo)
        {
            AR_RPG.Scripts.UpdateObjectsFromApiScripts.UpdateObjectsFromApi.OnPlaceInfoEvent(placeInfo);
        }
    }
}
