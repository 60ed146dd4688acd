/*
 * Shows the outcome of an arena battle: a win or lose panel, the items lost and gained, and
 * experience and gold. ShowWindow picks the panel by comparing the player's index with the
 * winner's, sends an analytics event, fills the data through SetInfo, routes the base close event
 * to OnClose and then shows the window. The window height switches between sizeNoThings and
 * sizeYesThings depending on whether there are items to list.
 */
namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    using Assets.AR_RPG.Scripts.UI.Window;
    using Assets.AR_RPG.Scripts.Utils;
    using NetworkApi.Scripts.Api.Commands.Game;
    using NetworkApi.Scripts.Api.Events.Event;
    using ThingScroller;
    using UnityEngine;

    public class WindowResultBattle : ModalWindowBase
    {
        public Transform winWindow;
        public Transform loseWindow;
        public Transform buttonShare;
        public RectTransform rectWindow;
        /// <summary>
        /// Window heights used without and with the item lists.
        /// </summary>
        public int sizeNoThings;
        public int sizeYesThings;
        public System.Action OnClose;

        public ThingScroller.ThingScroller lostThingsScroller;
        public ThingScroller.ThingScroller receivedThingsScroller;

        public Transform rootItems;

        public Transform lostRootScroller;
        public Transform receivedRootScroller;

        public UnityEngine.UI.Text textGold;
        public UnityEngine.UI.Text textExp;

        public Transform goldRoot;
        public Transform expRoot;

        public void ShowWindow(Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleInfo.BattleResultData battleResultData, int indexPlayer, int winerIndex)
        {
            // Equal indices mean the player won, and only a win shows the share button.
            bool isPlayerWin = indexPlayer == winerIndex;

            if (isPlayerWin)
            {
                UnityAnalytics.SendStringEvent("show_window_player_win_in_arena");

                winWindow.gameObject.SetActive(true);
                loseWindow.gameObject.SetActive(false);
                buttonShare.gameObject.SetActive(true);
            }
            else
            {
                UnityAnalytics.SendStringEvent("show_window_player_lose_in_arena");

                winWindow.gameObject.SetActive(false);
                loseWindow.gameObject.SetActive(true);
                buttonShare.gameObject.SetActive(false);
            }

            SetInfo(battleResultData, indexPlayer, winerIndex);

            OnCloseEvent = Close;

            Show();
        }

        void SetInfo(Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleInfo.BattleResultData battleResultData, int indexPlayer, int winerIndex)
        {
            // Reset first, so that the early return below still leaves zeros on display.
            textExp.text = "0";
            textGold.text = "0";

            // If the data, or either the dropped or the broken list, is missing, the item area is
            // hidden and the small size is used, while gold and experience stay at 0.
            if (battleResultData == null ||
            battleResultData.droppedItems == null ||
            battleResultData.brokenItems == null)
            {
                rectWindow.sizeDelta = new Vector2(rectWindow.sizeDelta.x, sizeNoThings);
                rootItems.gameObject.SetActive(false);

                return;
            }

            SetLoss(battleResultData.droppedItems);
            // Gold is always passed as 0, so goldRoot is hidden and its text reads 0; only
            // experience comes from the data.
            SetGain(battleResultData.gained, 0, battleResultData.exp);

            // The size depends on dropped and gained items only; a missing gained list counts as
            // empty.
            if (battleResultData.droppedItems.Length <= 0 && (battleResultData.gained == null || battleResultData.gained.Length <= 0))
            {
                rectWindow.sizeDelta = new Vector2(rectWindow.sizeDelta.x, sizeNoThings);
                rootItems.gameObject.SetActive(false);
            }
            else
            {
                rectWindow.sizeDelta = new Vector2(rectWindow.sizeDelta.x, sizeYesThings);
                rootItems.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A null list leaves the lost section and its scroller unchanged, while an empty list
        /// hides the section and clears the scroller.
        /// </summary>
        void SetLoss(ItemThing[] items)
        {
            if (items != null)
            {
                lostRootScroller.gameObject.SetActive(items.Length > 0);
                lostThingsScroller.SetInfo(items);
            }
        }

        /// <summary>
        /// Each root is shown only for a positive value, but the texts are written either way; for
        /// example, xp 0 hides expRoot and still sets its text to "0".
        /// </summary>
        void SetGain(ItemThing[] items, int gold, int xp)
        {
            if (items != null)
            {
                receivedRootScroller.gameObject.SetActive(items.Length > 0);
                receivedThingsScroller.SetInfo(items);
            }

            goldRoot.gameObject.SetActive(gold > 0);
            expRoot.gameObject.SetActive(xp > 0);

            textExp.text = xp.ToString();
            textGold.text = gold.ToString();
        }

        public void DebugShowWindow()
        {
            winWindow.gameObject.SetActive(false);
            loseWindow.gameObject.SetActive(true);
            buttonShare.gameObject.SetActive(false);

            Show();
        }

        void Close()
        {
            if (OnClose != null)
                OnClose();
        }
    }
}
