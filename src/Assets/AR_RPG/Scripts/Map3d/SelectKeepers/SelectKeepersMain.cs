using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
    /// <summary>
    /// Entry point of the keeper selection scene of one power place: the keepers' models in a
    /// swipe row with the current keeper's card, the place's colour, the defender picker whose
    /// choice is attacked, and the capture of the place.
    /// </summary>
    public class SelectKeepersMain : MonoBehaviour
    {
        public HorizontalSwipeKeepers horizontalSwipeKeepers;
        public AvatarKeeper avatarKeeper;
        public PowerPlaceColor powerPlaceColor;
        public WindowSelectDefenderPowerPoint windowSelectDefender;
        public ActionToKeeperHandler actionToKeeperHandler;
        public PoolModels poolModels;

        /// <summary>
        /// Static so the place id survives the scene load between LoadSceneByParams and Start.
        /// </summary>
        private static long placeObjectId;

        private PlaceInfo placeInfo;

        public static void LoadSceneByParams(long placeObjectId)
        {
            SelectKeepersMain.placeObjectId = placeObjectId;
            LoadScene.Load(Scenes.SelectKeepers);
        }

        private void Start()
        {
            placeInfo = GlobalGameInfo.GetPlaceInfoById(placeObjectId);

            powerPlaceColor.SetParticleEffect(placeInfo);
            horizontalSwipeKeepers.OnSwitchTo = avatarKeeper.UpdateInfo;
            windowSelectDefender.OnSelectKeeper = OnSelectKeeper;

            // A place nobody keeps shows no keeper card.
            if (placeInfo == null || placeInfo.keepers == null || placeInfo.keepers.Length == 0)
            {
                avatarKeeper.Hide();
                return;
            }

            horizontalSwipeKeepers.Clear();
            foreach (var keeper in placeInfo.keepers)
            {
                var model = poolModels.GetObjectFractionAndSex(keeper.fraction, keeper.sex);
                if (model == null)
                    continue;
                model.transform.SetParent(horizontalSwipeKeepers.rootModels, false);
                horizontalSwipeKeepers.AddObject(model.transform, keeper);
            }

            horizontalSwipeKeepers.currentIndex = 0;
            horizontalSwipeKeepers.Recalculate();
        }

        /// <summary>
        /// Button: opens the picker of the defender to attack.
        /// </summary>
        public void OnPressAttack()
        {
            if (placeInfo != null && placeInfo.keepers != null)
            {
                windowSelectDefender.ShowKeepers(placeInfo.keepers);
            }
        }

        /// <summary>
        /// Button: captures the place without attacking a keeper.
        /// </summary>
        public void OnPressCapture()
        {
            actionToKeeperHandler.OnCapturePlaceAction(placeObjectId);
        }

        private void OnSelectKeeper(PlaceInfo.Keeper keeper)
        {
            windowSelectDefender.Hide();
            actionToKeeperHandler.StartAttack(placeObjectId, keeper);
        }
    }
}
