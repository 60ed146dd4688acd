/*
 * Fills and opens a modal window for a daily award. Gold is shown only when it is positive and
 * items only when there are any; each section is hidden otherwise. Reply items are converted to
 * ItemThing values for the scroller. Closing runs the base close, then the OnClose callback if one
 * is set.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts.GameControllerScripts.DailyAwardScripts
{
    public class DailyAwardWindow : ModalWindowBase
    {
        public System.Action OnClose;
        public ThingScroller thingScroller;
        public Text textGold;

        public Transform goldRoot;

        public override void OnPressClose()
        {
            base.OnPressClose();
            if (OnClose != null)
                OnClose();
        }

        public void ShowWindow(EventDailyAwardGained.EventReply reply)
        {
            SetInfo(reply);
            Show();
        }

        private void SetInfo(EventDailyAwardGained.EventReply reply)
        {
            // A null or zero gold amount hides the gold row; a gold of 50 shows the text "50".
            if(reply.gold != null && reply.gold > 0)
            {
                textGold.text = reply.gold.ToString();
                goldRoot.gameObject.SetActive(true);
            }
            else
            {
                goldRoot.gameObject.SetActive(false);
            }

            if (reply.items != null && reply.items.Length > 0)
            {
                thingScroller.gameObject.SetActive(true);
                // Only count and itemId are copied from each reply item, in the same order.
                var items = reply.items.Select(x => new ItemThing()
                {
                    count = x.count,
                    itemId = x.itemId
                }).ToArray();

                SetItems(items);
            }
            else
            {
                thingScroller.gameObject.SetActive(false);
            }
        }

        void SetItems(ItemThing[] items)
        {
            thingScroller.SetInfo(items);
        }
    }
}
