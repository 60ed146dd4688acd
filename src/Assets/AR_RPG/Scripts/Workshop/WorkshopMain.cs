/*
 * Drives the workshop screen. Once the character is initialised, it builds the list of recipes the
 * player may see and hands it to the scroller under the switcher's current type. Pressing a list
 * entry opens the creation window. The create button either offers a jump to the shop when
 * components are short, or hides the window, sends a create request and shows the crafted item on
 * reply. receiptItems is the shared list that CreateReceipts fills and OnFilterByType reads.
 */
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Shop;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using static Assets.NetworkApi.Scripts.Api.Commands.Workshop.CreateItem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopMain : AwakeAfterCharInitBase
    {
        public WorkshopSwitcherFilterList switcher;
        public WorkshopScroller scroller;
        public WorkshopWindowCreateThing window;
        public ShopWindowShowGetThings shopWindowShowGetThings;
        public NetworkCommands network;
        public ModalQuestionWindow modalQuestionWindow;
        public SelectSceneLoader shopSceneLoader;

        public Action<WorkshopScrollerItem> OnPressItem;

        [Multiline(3)]
        public string windowShopText;
        public string windowButtonText;

        public List<ReceiptItem> receiptItems;

        [HideInInspector]
        public string[] exceptionsIds;
        
        protected override void InitSceneAwake()
        {
            // Stops before wiring anything if the recipe table is missing, since CreateReceipts
            // reads it.
            if (GameResources.dictReceiptItems == null)
            {
                Debug.LogError("GlobalGameInfo.dictReceiptItems == null");
                return;                
            }

            // The scroller's press callback is hooked before the first fill below.
            scroller.OnPressItemInScroller = OnPressItemInScroller;

            CreateReceipts(exceptionsIds);

            OnFilterByType(switcher.currentType);
        }

        private void OnPressItemInScroller(WorkshopScrollerItem scrollerItem)
        {
            if (OnPressItem != null)
            {
                OnPressItem(scrollerItem);
            }
            ShowInfo(scrollerItem);
        }

        private void ShowInfo(WorkshopScrollerItem scrollerItem)
        {
            window.OnPressButton = OnStartCreateThing;
            window.ShowWindowInfo(scrollerItem.itemInfo, scrollerItem.thingDetails);
        }

        private void OnStartCreateThing(ReceiptItem receiptItem)
        {
            // The shop prompt uses only the centre button and blanks both side labels; returning
            // here leaves the creation window open behind the modal.
            if (!window.IsCanCreateThing())
            {
                modalQuestionWindow.Show(this.windowShopText, false);
                modalQuestionWindow.SetTextButtons(string.Empty, string.Empty, windowButtonText);
                modalQuestionWindow.OnPressCenter = () =>
                {
                    shopSceneLoader.OnLoadScene();
                };
                modalQuestionWindow.OnPressClose = () =>
                {
                    modalQuestionWindow.Hide();
                };
                return;
            }

            window.Hide();
            // The reply handler does not inspect the reply; it plays the sound and shows one unit
            // of the recipe's item.
            network.OnCreateItem(receiptItem.item, (Reply reply) =>
            {
                Sound.PlayThingCreateSound();

                var item = new ItemThing()
                {
                    itemId = receiptItem.item,
                    count = 1,
                };

                shopWindowShowGetThings.SetItems(new[] { item });
            });
            // The analytics event is sent when the request is issued, without waiting for the
            // reply.
            UnityAnalytics.SendDictionaryEvent(GlobalEventName.eCreateItem, new Dictionary<string, object>()
            {
                { GlobalEventName.pItemName, receiptItem.item },
            });

        }

        /// <summary>
        /// Rebuilds receiptItems from every recipe in the recipe table. A recipe is kept only if
        /// its thing info exists and it passes the fraction rule. It must also pass
        /// ThingsUtils.CheckIsShow or have an id containing chess_open_spell, and its item must not
        /// be listed in exceptionsIds. A current character must be set before calling.
        /// </summary>
        public void CreateReceipts(string[] exceptionsIds = null)
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;

            var fraction = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");
            receiptItems = new List<ReceiptItem>(100);

            foreach (var itemReceipt in GameResources.dictReceiptItems.Values)
            {
                var thigInfo = GameResources.GetThingInfo(itemReceipt.item);
                if (thigInfo == null)
                {
                    continue;
                }

                //remove thing that another fraction
                var thingFraction = thigInfo.fraction;
                // Things without a fraction are kept; those of another fraction are kept only if
                // their type is Weapon or All, so any other type from another fraction is skipped.
                if (thingFraction.HasValue)
                {
                    if (thingFraction != fraction)
                    {
                        if (thigInfo.type != ThingTypes.Type.Weapon && thigInfo.type != ThingTypes.Type.All)
                        {
                            continue;
                        }
                    }
                }

                if (!ThingsUtils.CheckIsShow(thigInfo.id) && !thigInfo.id.Contains("chess_open_spell"))
                {
                    continue;
                }

                // Matches exceptions against the recipe's item id; a null array skips this check.
                if (exceptionsIds != null && exceptionsIds.Any(x => x == itemReceipt.item))
                {
                    continue;
                }

                receiptItems.Add(itemReceipt);
            }
        }

        /// <summary>
        /// Always passes the full receiptItems; the filter only narrows what the scroller creates.
        /// </summary>
        public void OnFilterByType(ThingTypes.Type filter)
        {
            scroller.CreateItems(this.receiptItems, filter);
        }
    }
}
