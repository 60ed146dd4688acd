/*
 * Shows the result of emptying a cache: a gold label, a list of found things, or a nothing-found
 * label when there is neither. ShowCacheSuccess first sets every section to the nothing-found
 * state, then turns sections on from the reply, shows the window and fills the scroller. The debug
 * methods build fake replies and send them through the same path.
 */
namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    using NetworkApi.Scripts.Api.Commands.Game;
    using System.Collections.Generic;
    using Thing = Assets.NetworkApi.Scripts.Api.Commands.Game.ItemThing;
    using Assets.AR_RPG.Scripts.UI.Window;
    using UnityEngine.UI;
    using UnityEngine;
    using System.Linq;
    using ThingScroller;
    using NetworkApi.Scripts.Api.Events.Event;
    using Localization;

    public class WindowCacheSuccess : ModalWindowBase
    {
        public Text goldCountText;
        public ThingScroller.ThingScroller thingScroller;
        public Transform headerRoot;
        public Transform labelGold;
        public Transform labelNothingFound;
        public Transform thingsRoot;

        /// <summary>
        /// Отобразить окно успешной очистки тайника
        /// </summary>
        public void ShowCacheSuccess(Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply reply)
        {
            // The nothing-found state is the default; each branch below overrides it, so gold
            // alone or items alone both hide the nothing-found label and show the header.
            thingsRoot.gameObject.SetActive(false);
            labelNothingFound.gameObject.SetActive(true);

            headerRoot.gameObject.SetActive(false);

            labelGold.gameObject.SetActive(false);

            if (reply.items != null && reply.items.Length > 0)
            {
                thingsRoot.gameObject.SetActive(true);
                labelNothingFound.gameObject.SetActive(false);
                headerRoot.gameObject.SetActive(true);
            }

            if (reply.gold > 0)
            {
                goldCountText.text = reply.gold.ToString();
                labelGold.gameObject.SetActive(true);
                labelNothingFound.gameObject.SetActive(false);
                headerRoot.gameObject.SetActive(true);
            }

            // The scroller is filled after Show; a null items array leaves the scroller's earlier
            // entries in place, because ThingScroller ignores null.
            Show();
            thingScroller.SetInfo(reply.items);

            // Forces a canvas layout pass through ForceUpdateCanvases when the base window invokes
            // OnEndAnimationShow.
            OnEndAnimationShow = delegate() 
            {
                Canvas.ForceUpdateCanvases();
            };
        }

        public void OnDebugShowItems()
        {
            Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply reply = new Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply();
            reply.gold = 10;
            List<ItemThing> items = new List<ItemThing>();
            items.Add(new ItemThing() { count = 1, itemId = "steel" });
            items.Add(new ItemThing() { count = 1, itemId = "steel" });
            items.Add(new ItemThing() { count = 3, itemId = "steel" });
            items.Add(new ItemThing() { count = 1, itemId = "steel" });
            items.Add(new ItemThing() { count = 1, itemId = "steel" });
            items.Add(new ItemThing() { count = 1, itemId = "steel" });

            reply.items = items.ToArray();
            ShowCacheSuccess(reply);
        }

        /// <summary>
        /// Gold 10 with an empty list shows the gold label and the header, with the things list
        /// hidden.
        /// </summary>
        public void OnDebugShowNoItems()
        {
            Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply reply = new Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply();
            reply.gold = 10;
            List<ItemThing> items = new List<ItemThing>();

            reply.items = items.ToArray();
            ShowCacheSuccess(reply);
        }
    }
}
