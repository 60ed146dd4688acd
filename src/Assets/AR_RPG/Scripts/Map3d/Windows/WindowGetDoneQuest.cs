/*
 * Shows a quest award: the gold amount and the awarded things in a ThingScroller. ShowWindow fills
 * both from the reply before showing the window, and closing through OnPressClose also calls the
 * OnClose action.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Quests;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.Inventory;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using System;
using System.Linq;
using Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowGetDoneQuest : ModalWindowBase
    {
        public Action OnClose;
        public ThingScroller.ThingScroller thingScroller;
        public Text textGold;


        /// <summary>
        /// Runs the base close first, then the caller's callback if one is set.
        /// </summary>
        public override void OnPressClose()
        {
            base.OnPressClose();

            if (OnClose != null)
                OnClose();
        }

        public void ShowWindow(Assets.NetworkApi.Scripts.Api.Commands.Inventory.QuestsTakeAward.Reply reply)
        {
            SetInfo(reply);
            Show();
        }

        void SetInfo(Assets.NetworkApi.Scripts.Api.Commands.Inventory.QuestsTakeAward.Reply reply)
        {
            // With zero gold, or no items, the text or list is cleared.
            if (reply.gold > 0)
            {
                textGold.text = reply.gold.ToString();
            }
            else
            {
                textGold.text = string.Empty;
            }

            if (reply.items != null && reply.items.Length > 0)
            {
                // Award items are copied into the game's ItemThing type, keeping only count and
                // itemId, because ThingScroller takes that type.
                NetworkApi.Scripts.Api.Commands.Game.ItemThing[] items = reply.items.Select(x => new NetworkApi.Scripts.Api.Commands.Game.ItemThing() { count = x.count, itemId = x.itemId }).ToArray();
                SetItems(items);
            }
            else
            {
                // An empty array is passed instead of null so that the scroller clears items from
                // a previous award; null would keep them.
                SetItems(new NetworkApi.Scripts.Api.Commands.Game.ItemThing[0]);
            }
        }

        void SetItems(NetworkApi.Scripts.Api.Commands.Game.ItemThing[] items)
        {
            thingScroller.SetInfo(items);
        }
    }
}
