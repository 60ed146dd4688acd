/*
 * Drives the arena offers list screen. Initialization clears the scroller, connects item presses
 * and pull-to-refresh, and runs StartUpdateInfo. StartUpdateInfo first checks whether the player
 * already has an offer, then fetches the public list. Having an offer shows the find-contender
 * button; having none shows the create button, so only one of the two is visible. Creating,
 * cancelling or finding a contender with no open offer re-runs StartUpdateInfo without popping up
 * the my-offer window. Pressing a list row fetches the owner's group name when there is one, then
 * opens the offer window, whose attack button sends an accept request.
 */
using System.Collections;
using System.Linq;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.Group;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class ArenasListMain : AwakeAfterCharInitBase
    {
        public ArenasListScroller scroller;
        public ModalQuestionWindow modalQuestionWindow;
        public Network.NetworkCommands networkCommands;
        public ScrollRectPullUpdate scrollRectPullUpdate;

        public ArenasListWindowCreateMyOffer windowCreateMyOffer;
        public ArenasListWindowMyOfferInfo windowMyOfferInfo;
        public ArenasListWindowOfferInfo windowOfferInfo;

        public Button buttonCreateArrena;
        public Button buttonFindContender;

        protected override void InitSceneAwake()
        {
            scroller.Clear();
            ConnectEvents();
            // Passing true makes an existing offer open its info window as soon as the screen
            // starts.
            StartCoroutine(StartUpdateInfo(true));
        }

        private void ConnectEvents()
        {
            scroller.OnPressItemInScroller = OnPressItemInScroller;
            scrollRectPullUpdate.OnPullUpdate = OnScrollerUpdatePullDown;
        }

        private void OnScrollerUpdatePullDown()
        {
            UpdateListArrenaOffers();
        }

        void OnPressItemInScroller(ArenasListScrollerItem arenasListScrollerItem)
        {
            var groupId = arenasListScrollerItem.itemInfo.owner.groupId;
            // A groupId of -1 means no group, so the group request is skipped and an empty name is
            // shown.
            if (groupId != -1)
            {
                networkCommands.OnGetGroupInfo(groupId, (GetGroupInfo.Reply result) =>
                {
                    var groupInfo = string.Empty;

                    // Only a reply code of 0 supplies the group name; any other code leaves it
                    // empty, and the window still opens.
                    if (result.code == 0)
                    {
                        groupInfo = result.name;
                    }

                    windowOfferInfo.ShowWindow(arenasListScrollerItem.itemInfo, groupInfo);

                    // Assigned on every press, replacing the handler left by an earlier offer.
                    windowOfferInfo.OnPressAttackButton = (string id) => { OnStartAttack(id); };
                });
            }
            else
            {
                windowOfferInfo.ShowWindow(arenasListScrollerItem.itemInfo, string.Empty);

                windowOfferInfo.OnPressAttackButton = (string id) => { OnStartAttack(id); };
            }
        }

        void OnStartAttack(string id)
        {
            networkCommands.OnAcceptArrenaOffers(id, (ArenaAcceptOffer.Reply reply) =>
            {
            });
        }

        private IEnumerator StartUpdateInfo(bool showWindow = false)
        {
            // Waits one frame before the first request.
            yield return null;

            // Yielding the returned enumerator runs it to completion, so the button state is set
            // before the list request below.
            yield return networkCommands.OnGetMyArrenaOffers((ArenaGetMyOffers.ArenaGetOffersResult result)=>
            {
                if (result.content.Length > 0)
                {
                    if (showWindow)
                    {
                        windowMyOfferInfo.ShowWindow(result.content.First());
                        windowMyOfferInfo.OnPressCancelOffer = OnCancelMyOffer;
                    }

                    // With an offer already open, the create button is hidden and find-contender
                    // is shown.
                    EnableButtons(false);
                }
                else
                {
                    EnableButtons(true);
                }
            });

            UpdateListArrenaOffers();
        }

        private void OnCancelMyOffer(string id)
        {
            networkCommands.OnCancelMyOffers(id, (reply) =>
            {
                StartCoroutine(StartUpdateInfo());
            });
        }

        void UpdateListArrenaOffers()
        {
            // The reply rebuilds the whole scroller through CreateScrollItems.
            networkCommands.OnGetArrenaOffers(0, 10, result => { CreateScrollItems(result); });
        }

        private void CreateScrollItems(ArenaGetOffers.ArenaGetOffersResult result)
        {
            // A reply with null content leaves the current rows in place.
            if (result.content != null)
            {
                scroller.CreateItems(result);
            }
        }

        public void OnPressButtonCreateMyOffer()
        {
            // Reassigned on each press, so the window holds a single creation handler.
            windowCreateMyOffer.OnCreateOffer = (countGold) =>
            {
                networkCommands.OnCreateMyOffert(countGold, (ArenaCreateOffer.Reply reply) =>
                {
                    // Refreshes without the my-offer window; the open offer then switches the
                    // buttons.
                    StartCoroutine(StartUpdateInfo());
                });
            };

            windowCreateMyOffer.ShowWindow();
        }

        public void OnPressButtonFindContender()
        {
            // Re-checks the player's own offers. If one still exists, its info window opens; if it
            // is gone, the screen refreshes and shows the create button again.
            StartCoroutine(networkCommands.OnGetMyArrenaOffers((ArenaGetMyOffers.ArenaGetOffersResult result) =>
            {
                if (result.content.Length > 0)
                {
                    windowMyOfferInfo.ShowWindow(result.content.First());
                    windowMyOfferInfo.OnPressCancelOffer = OnCancelMyOffer;
                }
                else
                {
                    StartCoroutine(StartUpdateInfo());
                }
            }));
        }

        void EnableButtons(bool isButtonCreateBattle)
        {
            buttonCreateArrena.gameObject.SetActive(isButtonCreateBattle);
            buttonFindContender.gameObject.SetActive(!isButtonCreateBattle);
        }

        void InteracteableButtons(bool isInteracteableButtons)
        {
            buttonCreateArrena.interactable = isInteracteableButtons;
            buttonFindContender.interactable = isInteracteableButtons;
        }
    }
}
