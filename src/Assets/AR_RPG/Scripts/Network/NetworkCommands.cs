/*
 * Wraps server commands in MonoBehaviour methods: each one fills the command's Params from its
 * arguments, sends it through NetworkController.SendBackToReply (or the enumerator variant when
 * used as a coroutine), and passes the typed reply to a callback. Most methods show the shared
 * waitIndicator before sending and hide it in the reply callback. On a nonzero reply code,
 * labyrinth, arena and group methods show the error in the shared modalWindow and only hide it on
 * close. Place, shop, inventory and trade methods use OnShowErrorWindow, which also reloads the
 * map scene on close. Battle, quest, login and capture methods show no dialog and forward every
 * reply, success or failure, to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.NetworkApi.Scripts.Api.Commands.Authorization;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.Group;
using Assets.NetworkApi.Scripts.Api.Commands.Inventory;
using Assets.NetworkApi.Scripts.Api.Commands.Shop;
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Commands;
using Assets.NetworkApi.Scripts.Api.Commands.Admin;
using Assets.NetworkApi.Scripts.Api.Commands.Trade;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.Api.Commands.Workshop;

namespace Assets.AR_RPG.Scripts.Network
{
	/// <summary>
	/// Реализует команды из коллекций Commands
	/// </summary>
	public class NetworkCommands : MonoBehaviour
    {
        /// <summary>
        /// Public, so Unity serializes it and it is normally assigned in the inspector; it must be
        /// set before any method that calls Show. Each Show in this class is matched by a Hide at
        /// the top of the reply callback, so the indicator stays up until the reply arrives,
        /// whatever its code.
        /// </summary>
        public WaitIndicator waitIndicator;
        /// <summary>
        /// Shared by every error path in this class, and each of them reassigns OnPressClose.
        /// Closing the dialog therefore does whatever the most recent failing request set: a plain
        /// hide or a hide followed by a scene reload.
        /// </summary>
        public Map3d.Windows.ModalQuestionWindow modalWindow;

        /// <summary>
        /// The labyrinth methods share one shape: fill Params, send, hide the indicator on reply,
        /// and invoke OnReply only when reply.code is 0. OnReply is called without a null check, so
        /// it must be non-null. On failure it is never called, and the dialog is the only signal.
        /// </summary>
        public void OnOpenLabyrinthCommandeGate(Action<LabyrinthCommandOpenGate.Reply> OnReply)
        {
            waitIndicator.Show();
            LabyrinthCommandOpenGate.Params paramsRequest = new LabyrinthCommandOpenGate.Params();
            LabyrinthCommandOpenGate command = new LabyrinthCommandOpenGate(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthCommandOpenGate.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                // Zero is the only success value checked anywhere in this class; every other code,
                // known or not, takes the error branch.
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    // The close handler is set after the window is shown and replaces any earlier
                    // handler. Closing only hides the dialog and stays on the current scene,
                    // unlike OnShowErrorWindow, which also reloads the map.
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnLabyrinthAttackEnemy(long monsterId, Action<LabyrinthCommandAttack.Reply> OnReply)
        {
            waitIndicator.Show();
            // monsterId is copied into Params unchanged; nothing here validates it.
            LabyrinthCommandAttack.Params paramsRequest = new LabyrinthCommandAttack.Params() { monsterId = monsterId };
            LabyrinthCommandAttack command = new LabyrinthCommandAttack(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthCommandAttack.Reply>(command, (reply) => 
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnLabyrinthExit(Action<LabyrinthCommandExit.Reply> OnReply)
        {
            waitIndicator.Show();
            LabyrinthCommandExit.Params paramsRequest = new LabyrinthCommandExit.Params();
            LabyrinthCommandExit command = new LabyrinthCommandExit(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthCommandExit.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnLabyrinthOpenChest(long chestId, Action<LabyrinthCommandOpenChest.Reply> OnReply)
        {
            waitIndicator.Show();
            // The chest id goes into Params as is; unlocking below sends the same kind of id
            // through a separate command type.
            LabyrinthCommandOpenChest.Params paramsRequest = new LabyrinthCommandOpenChest.Params() { chestId = chestId };
            LabyrinthCommandOpenChest command = new LabyrinthCommandOpenChest(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthCommandOpenChest.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnLabyrinthUnlockChest(long chestId, Action<LabyrinthCommandUnlockChest.Reply> OnReply)
        {
            waitIndicator.Show();
            LabyrinthCommandUnlockChest.Params paramsRequest = new LabyrinthCommandUnlockChest.Params() { chestId = chestId };
            LabyrinthCommandUnlockChest command = new LabyrinthCommandUnlockChest(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthCommandUnlockChest.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnLabyrinthEnter(string labyrinthId, Action<LabyrinthEnter.Reply> OnReply)
        {
            waitIndicator.Show();
            // The labyrinth is identified by a string and sent as Params.id, unlike the long ids
            // used for monsters and chests.
            LabyrinthEnter.Params paramsRequest = new LabyrinthEnter.Params() { id = labyrinthId };
            LabyrinthEnter command = new LabyrinthEnter(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthEnter.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnGetLabyrinthsList(Action<LabyrinthGetList.Reply> OnReply)
        {
            waitIndicator.Show();
            // The request carries no arguments; the list arrives only through OnReply on success.
            LabyrinthGetList.Params paramsRequest = new LabyrinthGetList.Params();
            LabyrinthGetList command = new LabyrinthGetList(paramsRequest);
            NetworkController.SendBackToReply<LabyrinthGetList.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// This is an iterator, so its body, including waitIndicator.Show, does not run until a
        /// caller drives it, for example with StartCoroutine. Yielding the enumerator from
        /// SendBackToReplyByEnumerator makes this coroutine wait on that one.
        /// </summary>
        public IEnumerator OnGetMyArrenaOffers(Action<ArenaGetMyOffers.ArenaGetOffersResult> OnReply)
        {
            waitIndicator.Show();
            ArenaGetMyOffers.Params paramsRequest = new ArenaGetMyOffers.Params();
            ArenaGetMyOffers command = new ArenaGetMyOffers(paramsRequest);
            yield return NetworkController.SendBackToReplyByEnumerator<ArenaGetMyOffers.ArenaGetOffersResult>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnAcceptArrenaOffers(string offerIdParam, Action<ArenaAcceptOffer.Reply> OnReply)
        {
            waitIndicator.Show();
            ArenaAcceptOffer.Params paramsRequest = new ArenaAcceptOffer.Params() { offerId = offerIdParam };
            ArenaAcceptOffer command = new ArenaAcceptOffer(paramsRequest);
            NetworkController.SendBackToReply<ArenaAcceptOffer.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else if(reply.code == 31)
                {
                    // The text is read from the common localization table under the key
                    // player_is_buzy. Both the window's OK action and the close handler only hide
                    // the window.
                    string message = Localization.Localization.GetCommon("player_is_buzy");
                    modalWindow.ShowMessageWindow(message , () => { modalWindow.Hide(); });
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnGetGroupInfo(long groupIdParam, Action<GetGroupInfo.Reply> OnReply)
        {
            waitIndicator.Show();
            // groupIdParam is a long passed straight into Params.groupId.
            GetGroupInfo.Params paramsRequest = new GetGroupInfo.Params() { groupId = groupIdParam };
            GetGroupInfo command = new GetGroupInfo(paramsRequest);
            NetworkController.SendBackToReply<GetGroupInfo.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnGetArrenaOffers(int offsetParam, int limitParam, Action<ArenaGetOffers.ArenaGetOffersResult> OnReply)
        {
            waitIndicator.Show();
            // offset and limit are forwarded unchanged for paging; no bounds are checked here.
            ArenaGetOffers.Params paramsRequest = new ArenaGetOffers.Params() { offset = offsetParam, limit = limitParam };
            ArenaGetOffers command = new ArenaGetOffers(paramsRequest);
            NetworkController.SendBackToReply<ArenaGetOffers.ArenaGetOffersResult>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnCancelMyOffers(string offerIdParam, Action<ArenaCancelOffer.Reply> OnReply)
        {
            waitIndicator.Show();
            // Arena offer ids are strings here and in OnAcceptArrenaOffers, whereas the trade
            // offer methods below use long ids.
            ArenaCancelOffer.Params paramsRequest = new ArenaCancelOffer.Params() { offerId = offerIdParam };
            ArenaCancelOffer command = new ArenaCancelOffer(paramsRequest);
            NetworkController.SendBackToReply<ArenaCancelOffer.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void OnCreateMyOffert(int rateParam, Action<ArenaCreateOffer.Reply> OnReply)
        {
            waitIndicator.Show();
            // rateParam is passed as the offer's rate without any range check.
            ArenaCreateOffer.Params paramsRequest = new ArenaCreateOffer.Params() { rate = rateParam };
            ArenaCreateOffer command = new ArenaCreateOffer(paramsRequest);
            NetworkController.SendBackToReply<ArenaCreateOffer.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// The battle calls show no wait indicator and no dialog. Every reply, whatever its code,
        /// goes to OnReply. OnReply may be null here because it is checked before the call.
        /// </summary>
        public void OnGiveUp(Action<BattleGiveUp.Reply> OnReply)
        {
            BattleGiveUp.Params paramsRequest = new BattleGiveUp.Params();
            BattleGiveUp command = new BattleGiveUp(paramsRequest);
            NetworkController.SendBackToReply<BattleGiveUp.Reply>(command, (reply) =>
            {
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void OnReadyForTurn(Action<BattleReadyForTurn.Reply> OnReply)
        {
            // Sends an empty Params. Failure codes reach the caller unfiltered, as in OnGiveUp.
            BattleReadyForTurn.Params paramsRequest = new BattleReadyForTurn.Params();
            BattleReadyForTurn command = new BattleReadyForTurn(paramsRequest);
            NetworkController.SendBackToReply<BattleReadyForTurn.Reply>(command, (reply) =>
            {
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void OnUseSlot(int slotId, Action<UseSlot.Reply> OnReply)
        {
            // slotId is an int forwarded as is. The caller gets every reply and must inspect
            // reply.code itself.
            UseSlot.Params paramsRequest = new UseSlot.Params() { slotId = slotId };
            UseSlot command = new UseSlot(paramsRequest);
            NetworkController.SendBackToReply<UseSlot.Reply>(command, (reply) =>
            {
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        /// <summary>
        /// Shows the indicator like the lobby calls, but like the battle calls it forwards replies
        /// of any code to a nullable OnReply, so success must be judged by the caller.
        /// </summary>
        public void OnGetBattleResult(long battleId, Action<GetBattleResult.Reply> OnReply)
        {
            waitIndicator.Show();
            GetBattleResult.Params paramsRequest = new GetBattleResult.Params() { battleId = battleId };
            GetBattleResult command = new GetBattleResult(paramsRequest);
            NetworkController.SendBackToReply<GetBattleResult.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void OnQuestsTakeAward(long questId, Action<QuestsTakeAward.Reply> OnReply)
        {
            waitIndicator.Show();
            // questId goes into Params unchanged. The award reply, success or not, is handed to
            // OnReply if one is given.
            QuestsTakeAward.Params paramsRequest = new QuestsTakeAward.Params() { questId = questId };
            QuestsTakeAward command = new QuestsTakeAward(paramsRequest);
            NetworkController.SendBackToReply<QuestsTakeAward.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void ActivateQuests(Action<QuestsActivate.Reply> OnReply)
        {
            waitIndicator.Show();
            // Empty request. As with the other quest call, no error dialog is shown and a null
            // OnReply is allowed.
            QuestsActivate.Params paramsRequest = new QuestsActivate.Params();
            QuestsActivate command = new QuestsActivate(paramsRequest);
            NetworkController.SendBackToReply<QuestsActivate.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        /// <summary>
        /// Login and registration forward every reply, so bad credentials reach the caller as a
        /// nonzero reply.code rather than as a dialog. login and pass are placed in Params exactly
        /// as passed.
        /// </summary>
        public void Login(string login, string pass, Action<Login.Reply> OnReply)
        {
            waitIndicator.Show();
            Login.Params paramsRequest = new Login.Params() { login = login, password = pass };
            Login command = new Login(paramsRequest);
            NetworkController.SendBackToReply<Login.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void Registry(string login, string pass, Action<Registration.Reply> OnReply)
        {
            waitIndicator.Show();
            // Builds the same login/password pair as Login, but sends it through the Registration
            // command.
            Registration.Params paramsRequest = new Registration.Params() { login = login, password = pass };
            Registration command = new Registration(paramsRequest);
            NetworkController.SendBackToReply<Registration.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void LoginGPG(string code, Action<Gpg.Reply> OnReply)
        {
            waitIndicator.Show();
            // The code string is sent as Params.authCode, and every reply is forwarded.
            Gpg.Params paramsRequest = new Gpg.Params() { authCode = code };
            Gpg command = new Gpg(paramsRequest);
            NetworkController.SendBackToReply<Gpg.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        public void LoginGameCenter(GameCenter.Params info, Action<GameCenter.Reply> OnReply)
        {
            waitIndicator.Show();
            // The caller supplies a ready GameCenter.Params, which is handed to the command
            // constructor directly rather than built here.
            GameCenter command = new GameCenter(info);
            NetworkController.SendBackToReply<GameCenter.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }

        /// <summary>
        /// Place and shop methods report failures through OnShowErrorWindow, so closing the dialog
        /// also reloads Map3dScene. On success OnReply is called without a null check, so it must
        /// be non-null.
        /// </summary>
        public void SendAddThingsToPlace(long placeObjectId, Assets.NetworkApi.Scripts.Api.Commands.Game.ItemThing[] items, Action<ContributeToPlace.Reply> OnReply)
        {
            waitIndicator.Show();
            // The items array and the place's object id are sent together in one request; the
            // array is not checked for null or emptiness here.
            ContributeToPlace.Params paramsRequest = new ContributeToPlace.Params() { items = items, placeObjectId = placeObjectId };
            ContributeToPlace command = new ContributeToPlace(paramsRequest);
            NetworkController.SendBackToReply<ContributeToPlace.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                    OnReply(reply);
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        public void SendCreatePlace(ServerTypes.GeoPosition pos, Action<CreatePlace.Reply> OnReply)
        {
            waitIndicator.Show();
            // The GeoPosition is passed into Params.position unchanged.
            CreatePlace.Params paramsRequest = new CreatePlace.Params() { position = pos };
            CreatePlace command = new CreatePlace(paramsRequest);
            NetworkController.SendBackToReply<CreatePlace.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                    OnReply(reply);
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        /// <summary>
        /// isShowError defaults to true, which gives the usual dialog-and-reload on failure.
        /// </summary>
        public void SendViewedAds(string placementId, Action<ViewedAds.Reply> OnReply, bool isShowError = true)
        {
            waitIndicator.Show();
            ViewedAds.Params paramsRequest = new ViewedAds.Params() { placementId = placementId };
            ViewedAds command = new ViewedAds(paramsRequest);
            NetworkController.SendBackToReply<ViewedAds.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                    OnReply(reply);
                else
                {
                    // With isShowError false, a failure is silent: the indicator is hidden, but
                    // neither a dialog nor OnReply follows.
                    if (isShowError)
                        OnShowErrorWindow(reply);
                }
            });
        }

        public void SendShopBuySet(string setId, Action<ShopBuySet.Reply> OnReply, Action<ShopBuySet.Reply> OnError = null)
        {
            waitIndicator.Show();
            // setId is forwarded as is. OnError is optional and defaults to null.
            ShopBuySet.Params paramsRequest = new ShopBuySet.Params() { setId = setId };
            ShopBuySet command = new ShopBuySet(paramsRequest);
            NetworkController.SendBackToReply<ShopBuySet.Reply>(command, (reply) => 
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                    OnReply(reply);
                else
                {
                    OnShowErrorWindow(reply);
                    // OnError runs right after the dialog is shown. That is before the user closes
                    // it, and before the scene reload that closing triggers.
                    if (OnError != null)
                        OnError(reply);
                }
            });
        }

        /// <summary>
        /// market is sent as its enum member name via ToString, and the receipt JSON goes out
        /// unchanged. The reply is read as ShopBuyItem.Reply even though the command is
        /// ShopBuyProduct.
        /// </summary>
        public void SendShopBuyProduct(string json, Assets.NetworkApi.Scripts.Api.Commands.Shop.ShopBuyProduct.Store market, Action<ShopBuyItem.Reply> OnReply)
        {
            waitIndicator.Show();
            // Writes the store and the full receipt JSON to the Unity log before sending.
            Debug.Log("OnMarket - " + market + " - " + json);
            ShopBuyProduct.Params paramsRequest = new ShopBuyProduct.Params() { receipt = json, store = market.ToString() };
            ShopBuyProduct command = new ShopBuyProduct(paramsRequest);
            NetworkController.SendBackToReply<ShopBuyItem.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    // Among the shop methods, only this one tolerates a null OnReply on success.
                    if (OnReply != null)
                        OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);

                    // The error's message and details are logged after the dialog is shown, not
                    // instead of it.
                    Debug.Log(reply.message);
                    Debug.Log(reply.details);
                }
            });
        }

        public void SendShopBuyItem(string itemId, int count, Action<ShopBuyItem.Reply> OnReply, Action<ShopBuyItem.Reply> OnError = null)
        {
            waitIndicator.Show();
            // count is sent with itemId unchanged; the same OnError contract as SendShopBuySet
            // applies.
            ShopBuyItem.Params paramsRequest = new ShopBuyItem.Params() { itemId = itemId, count = count };
            ShopBuyItem command = new ShopBuyItem(paramsRequest);
            NetworkController.SendBackToReply<ShopBuyItem.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                    OnReply(reply);
                else
                {
                    OnShowErrorWindow(reply);
                    if (OnError != null)
                        OnError(reply);
                }
            });
        }

        /// <summary>
        /// Every reply reaches OnReply after the indicator is hidden, with no dialog, so the caller
        /// must check reply.code. OnReply must be non-null. keeperObjectId is nullable and is
        /// forwarded as is, null included.
        /// </summary>
        public void SendCapturePlace(long objectId, long? keeperObjectId, Action<CapturePlace.Reply> OnReply)
        {
            waitIndicator.Show();
            CapturePlace.Params paramsRequest = new CapturePlace.Params() { objectId = objectId, keeperObjectId = keeperObjectId };
            CapturePlace command = new CapturePlace(paramsRequest);
            NetworkController.SendBackToReply<CapturePlace.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                OnReply(reply);
            });
        }

        public void SendCleanOut(long objectId, Action<CleanOut.Reply> OnReply)
        {
            waitIndicator.Show();
            // objectId goes into Params unchanged. Only a zero reply code reaches OnReply.
            CleanOut.Params paramsRequest = new CleanOut.Params() { objectId = objectId };
            CleanOut command = new CleanOut(paramsRequest);
            NetworkController.SendBackToReply<CleanOut.Reply>(command, reply => 
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                    OnReply(reply);
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        /// <summary>
        /// Shows the reply's error and installs a close handler that hides the dialog and then
        /// calls Utils.LoadScene.Load for Map3dScene with false as its second argument. This
        /// assignment replaces any close handler set earlier.
        /// </summary>
        void OnShowErrorWindow(BaseReply reply)
        {
            modalWindow.ShowReplyErrorWindow(reply);
            modalWindow.OnPressClose = () =>
            {
                modalWindow.Hide();
                Utils.LoadScene.Load("Map3dScene", false);
            };
        }

        #region Trade

        /// <summary>
        /// Coroutine form: nothing, not even the indicator, happens until it is driven. Failures go
        /// through OnShowErrorWindow, so closing the dialog reloads the map scene.
        /// </summary>
        public IEnumerator OnGetTradeOffers(Action<GetTradeOffers.Reply> OnReply)
        {
            waitIndicator.Show();
            GetTradeOffers.Params paramsRequest = new GetTradeOffers.Params();
            GetTradeOffers command = new GetTradeOffers(paramsRequest);
            yield return NetworkController.SendBackToReplyByEnumerator<GetTradeOffers.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        /// <summary>
        /// Reads the current character from GlobalGameInfo before anything else. If it is null, the
        /// coroutine logs an error and ends with yield break, so neither the indicator nor OnReply
        /// is touched and the caller gets no callback.
        /// </summary>
        public IEnumerator OnGetCharacterInfo(Action<GetCharacter.Reply> OnReply)
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (charInfo == null)
            {
                Debug.LogError("TradeNetwork -> OnGetCharInventory -> CharInfoError == null");
                yield break;
            }
            waitIndicator.Show();
            // The character request is keyed by characterId, while OnGetCharInventory keys its
            // request by objectId.
            GetCharacter.Params paramsRequest = new GetCharacter.Params() { characterId = charInfo.characterId };
            GetCharacter command = new GetCharacter(paramsRequest);
            yield return NetworkController.SendBackToReplyByEnumerator<GetCharacter.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        public void OnCreateItem(string itemId, Action<CreateItem.Reply> OnReply)
        {
            waitIndicator.Show();
            // itemId is sent as the item to create. Only a zero reply code reaches OnReply.
            CreateItem.Params paramsRequest = new CreateItem.Params() { itemId = itemId };
            CreateItem command = new CreateItem(paramsRequest);
            NetworkController.SendBackToReply<CreateItem.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        /// <summary>
        /// Same null guard as OnGetCharacterInfo, but as a plain method that returns early. Again
        /// no callback fires when there is no current character.
        /// </summary>
        public void OnGetCharInventory(Action<GetCharInventory.Reply> OnReply)
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (charInfo == null)
            {
                Debug.LogError("TradeNetwork -> OnGetCharInventory -> CharInfoError == null");
                return;
            }
            waitIndicator.Show();
            // The inventory is requested by the character's objectId rather than its characterId.
            GetCharInventory.Params paramsRequest = new GetCharInventory.Params() { objectId = charInfo.objectId };
            GetCharInventory command = new GetCharInventory(paramsRequest);
            NetworkController.SendBackToReply<GetCharInventory.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        /// <summary>
        /// result must have itemIn.info and itemOut.inventoryItem set, because they are read while
        /// building the request; the "in" side becomes the counter offer and the "out" side the
        /// item offered.
        /// </summary>
        public void OnMakeTradeOffer(Trade.TradeWindowTender.ResultSelectTender result, Action<MakeTradeOffer.Reply> OnReply)
        {
            waitIndicator.Show();
            MakeTradeOffer.Params paramsRequest = new MakeTradeOffer.Params()
            {
                counterOfferCount = result.countIn,
                counterOfferItemId = result.itemIn.info.id,
                itemObjectId = result.itemOut.inventoryItem.objectId,
                offerCount = result.countOut
            };
            MakeTradeOffer command = new MakeTradeOffer(paramsRequest);
            NetworkController.SendBackToReply<MakeTradeOffer.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        public void OnRemovePlayerOffer(long offerId, Action<CancelTradeOffer.Reply> OnReply)
        {
            waitIndicator.Show();
            // Trade offers are cancelled by a long offerId, unlike the string ids of arena offers.
            CancelTradeOffer.Params paramsRequest = new CancelTradeOffer.Params() { offerId = offerId };
            CancelTradeOffer command = new CancelTradeOffer(paramsRequest);
            NetworkController.SendBackToReply<CancelTradeOffer.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        public void OnAcceptPlayerOffer(long offerId, Action<AcceptTradeOffer.Reply> OnReply)
        {
            waitIndicator.Show();
            // Accepting uses the same long offerId form. On failure, closing the dialog reloads
            // the map scene.
            AcceptTradeOffer.Params paramsRequest = new AcceptTradeOffer.Params() { offerId = offerId };
            AcceptTradeOffer command = new AcceptTradeOffer(paramsRequest);
            NetworkController.SendBackToReply<AcceptTradeOffer.Reply>(command, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    OnReply(reply);
                }
                else
                {
                    OnShowErrorWindow(reply);
                }
            });
        }

        #endregion

        /// <summary>
        /// Asks the server to remove the character's is_dead stat through a RemoveEffect command.
        /// </summary>
        public void SendResurrectionForAdvertising(long characterId, Action<RemoveEffect.Reply> action)
        {
            RemoveEffect.Params paramRequest = new RemoveEffect.Params();
            // Writes into paramRequest.target without creating it, so the freshly constructed
            // Params must already hold a target instance. The stat string selects which effect is
            // removed.
            paramRequest.target.characterId = characterId;
            paramRequest.stat = "is_dead";

            RemoveEffect command = new RemoveEffect(paramRequest);
            // action is passed straight through as the reply callback: no indicator, no code check
            // and no dialog. It receives every reply and must handle failures itself.
            NetworkController.SendBackToReply<RemoveEffect.Reply>(command, action);
        }
    }
}
