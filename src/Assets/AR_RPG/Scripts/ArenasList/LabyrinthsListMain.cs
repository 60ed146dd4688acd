/*
 * Drives the labyrinth list screen once the character is initialised. It clears the scroller,
 * hooks up the item-press and pull-to-refresh callbacks, and asks the server for the labyrinth
 * list. Each reply goes to the scroller, which rebuilds its items. Pressing an item either opens
 * the needs-a-key window or sends an enter request with the labyrinth's template id.
 */
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class LabyrinthsListMain : AwakeAfterCharInitBase
    {
        public LabyrinthsListScroller scroller;

        [SerializeField]
        public NetworkCommands networkCommands;

        public ScrollRectPullUpdate scrollRectPullUpdate;
        public LabyrinthsListWindowYouNeedKey labyrinthsListWindowYouNeedKey;

        [Header("Debug"), SerializeField]
        public LabyrinthsListDebugReplies debugReplies;

        /// <summary>
        /// Order matters: the scroller is emptied and the callbacks assigned before the first
        /// request, so the reply lands in an empty list that already routes presses here.
        /// </summary>
        protected override void InitSceneAwake()
        {
            scroller.Clear();
            ConnectEvents();
            OnUpdateLabyrinthsList();
        }

        void ConnectEvents()
        {
            scroller.OnPressItemInScroller = OnPressItemInScroller;
            scrollRectPullUpdate.OnPullUpdate = OnScrollerUpdatePullDown;
        }

        void OnScrollerUpdatePullDown()
        {
            OnUpdateLabyrinthsList();
        }

        private void OnUpdateLabyrinthsList()
        {
            networkCommands.OnGetLabyrinthsList((reply =>
            {
                CreateScrollItems(reply);
            }));
        }

        /// <summary>
        /// A null reply is ignored, so the items from the previous successful load stay on screen.
        /// </summary>
        void CreateScrollItems(LabyrinthGetList.Reply result)
        {
            if (result != null)
            {
                scroller.CreateItems(result);
            }
        }

        /// <summary>
        /// IsHasKey compares the character's inventory with the first entrance fee; the enter
        /// command is sent only when that check passes.
        /// </summary>
        void OnPressItemInScroller(LabyrinthsListScrollerItem labyrinthsListScrollerItem)
        {
            if (labyrinthsListScrollerItem.IsHasKey() == false)
            {
                labyrinthsListWindowYouNeedKey.ShowWindow(labyrinthsListScrollerItem.itemInfo);
            }
            else
            {
                var itemInfo = labyrinthsListScrollerItem.itemInfo;
                networkCommands.OnLabyrinthEnter(itemInfo.templateId, reply =>
                {
                });
            }

        }
    }
}
