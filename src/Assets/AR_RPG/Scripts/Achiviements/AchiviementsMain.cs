/*
 * Fills the achievements scroller from the current player's character info, and opens the info
 * window when an item is pressed. If that info is not loaded when Start runs, the script waits for
 * the API update event instead. The handler removes itself before building, and OnDestroy removes
 * it as well, so a destroyed screen is not called.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Achiviements
{
    public class AchiviementsMain : MonoBehaviour
    {
        public AchiviementsWindowInfo achiviementsWindowInfo;
        public AchiviementsScroller scroller;

        private void Start()
        {
            GlobalGameController.InitController();

            if (GlobalGameInfo.currentPlayerCharacterInfo != null)
            {
                Init();
            }
            else
            {
                UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateCurrentPlayerCharInfo;
            }
        }

        private void OnUpdateCurrentPlayerCharInfo(CharInfo charInfo)
        {
            // The handler is removed first, so the items are built only once even if the event
            // fires again.
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateCurrentPlayerCharInfo;
            Init();
        }

        private void OnDestroy()
        {
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateCurrentPlayerCharInfo;
        }

        private void Init()
        {
            // Each check logs an error and returns without building any items.
            if (GlobalGameInfo.currentPlayerCharacterInfo == null)
            {
                Debug.LogError("GlobalGameInfo.currentPlayerCharacterInfo == null");
                return;
            }
            if (GameInformation.GameResources.dictAchievementDetails == null)
            {
                Debug.LogError("lobalGameInfo.dictAchievementDetails == null");
                return;
            }

            scroller.CreateItems(GlobalGameInfo.currentPlayerCharacterInfo.achievements);
            scroller.OnPressItemInScroller = OnPressItemInScroller;
        }

        private void OnPressItemInScroller(AchiviementsScrollerItem item)
        {
            achiviementsWindowInfo.ShowWindow(item.achiviementsInfo);
            // Replaces any close callback set by an earlier caller with one that does nothing.
            achiviementsWindowInfo.OnCloseEvent = () => { };
        }
    }
}
