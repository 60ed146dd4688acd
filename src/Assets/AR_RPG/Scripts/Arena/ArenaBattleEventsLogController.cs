/*
 * Drives the arena screen from the server's battle event stream. StartPlay resets per-battle state
 * and registers OnEventBattleLog with BattleController, and OnDestroy unregisters it. Each event
 * with an action runs through a fixed chain of handlers that update turn text, timers, slots and
 * poison effects, and an action event builds a pending attack message that a later damage or fail
 * event fills in and hands to ArenaBattleAnimator. Each such event is also queued in
 * deferredActions, and HP, regeneration, reflection and battle completion are applied only when
 * the animator reports its hit moment. Completion plays the death animation and then opens the
 * result window.
 */
using System;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Arena.BattleLogScripts;
using static Assets.AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using static Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleEvent;
using static Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleInfo;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena {
    public class ArenaBattleEventsLogController : MonoBehaviour {
        public ArenaBattleAnimator arenaBattleLogAnimator;
        public ArenaGUI arenaGui;
        public ArenaGuiControlPanel arenaGuiControlPanel;
        public BattleState battleState;
        public NetworkCommands networkCommands;
        public ModalQuestionWindow modalQuestionWindow;
        public BattleLog battleLog;
        public long playerCharacterId;
        public long enemyCharacterId;
        public int playerIndexId;
        public int enemyIndexId;

        private BattleResultData battleResultData;
        /// <summary>
        /// Events kept until the next hit-moment callback; 50 is only the initial capacity, and the
        /// list is cleared by StartPlay and after each replay.
        /// </summary>
        private readonly List<IBattleEventData> deferredActions = new List<IBattleEventData>(50);

        /// <summary>
        /// Winner index taken from any event that carries winnerId; it stays null until one
        /// arrives, and the result window treats null as a loss.
        /// </summary>
        private int? winerIndex;
        /// <summary>
        /// Set by a give_up event and kept until StartPlay, so every later event is also checked
        /// for battle_complete at once instead of only at a hit moment.
        /// </summary>
        private bool isGiveUp;
        /// <summary>
        /// Attack under construction: created by an action event, then filled and played by the
        /// next damage or fail event, which clears it.
        /// </summary>
        private ServerTypes.FighterDeathMessage message;

        private void Awake() {
            // Starts with an empty timeline text before any battle begins.
            SetTextTimeLine(string.Empty);
        }

        /// <summary>
        /// Must run before events arrive, because it clears state left from a previous battle and
        /// only then routes BattleController's events to this component.
        /// </summary>
        public void StartPlay() {
            winerIndex = null;
            battleResultData = null;
            deferredActions.Clear();
            isGiveUp = false;

            arenaBattleLogAnimator.InitAnimator();
            // From here on, every battle event the controller receives is passed to
            // OnEventBattleLog.
            AccessController<BattleController>.instance.OnEventBattleLog = OnEventBattleLog;

            arenaGui.DisableAllSlots();
            arenaGui.HideButtonWaitPrepare();

            var battleInfo = AccessController<BattleController>.instance.initBattleInfo;
            if(battleInfo.waitType != null) {
                if (battleInfo.waitType == BattleWaitType.wait_battle_begin) {
                    // Remaining prepare time is the server's wait duration minus the seconds since
                    // the info was stamped. For example, a 30 s wait with 12 s elapsed leaves 18,
                    // so the ready signal is sent at once; a wait that has already run out gets no
                    // press.
                    var deltaTime = battleInfo.waitDuration.current - (DateTime.Now - battleInfo.time).TotalSeconds;
                    if (deltaTime > 0) {
                        arenaGui.OnPressButtonPrepare();
                    }
                }

                // Entries are indexed by playerIndexId and enemyIndexId, so both must be 0 or 1
                // here or the lookup throws.
                if (battleInfo.players != null && battleInfo.players.Length == 2) {
                    var slotsPlayer = battleInfo.players[playerIndexId].slots;
                    var slotsEnemy = battleInfo.players[enemyIndexId].slots;
                    battleLog.PreloadSlots(slotsPlayer, slotsEnemy, false);
                }
            }

            if (battleInfo.state == BattleState.battle_complete) {
                // Rejoining a battle that has already finished shows the end text straight away.
                SetTextTimeLine(Localization.Localization.GetCommon("battle_end"));
            }
        }

        /// <summary>
        /// Confirmation flow: the center button disables the slots, hides the ready button, closes
        /// the window and sends the give-up command with its reply ignored; close only hides the
        /// window.
        /// </summary>
        public void OnGiveUp() {
            modalQuestionWindow.OnPressCenter = () => {
                arenaGui.DisableAllSlots();
                arenaGui.HideButtonWaitPrepare();
                modalQuestionWindow.Hide();
                networkCommands.OnGiveUp(reply => { });
            };
            modalQuestionWindow.OnPressClose = () => {
                modalQuestionWindow.Hide();
            };
            modalQuestionWindow.Show(Localization.Localization.GetCommon("message_press_battle_exit"), false);
            // Only the third button gets a label.
            modalQuestionWindow.SetTextButtons(string.Empty, string.Empty, Localization.Localization.GetCommon("yes"));
        }

        private void ShowPrepareTimer(double seconds) {
            arenaGui.ShowTimerWaitPrepareBattle(seconds);
        }

        private void OnDestroy() {
            // Detaches the handler so BattleController no longer calls into this component after
            // it is destroyed.
            AccessController<BattleController>.instance.OnEventBattleLog = null;
        }

        /// <summary>
        /// On the enemy's turn every slot is disabled; on the player's turn only the text changes,
        /// because slot states arrive through HandleSetActiveSlots.
        /// </summary>
        private void HandleSetActivePlayer(IBattleEventData action) {
            if (action.activePlayer != null) {
                if (action.activePlayer.Value != playerIndexId) {
                    SetTextTimeLine(Localization.Localization.GetCommon("enemy_turn"));
                    arenaGui.DisableAllSlots();
                } else {
					SetTextTimeLine(Localization.Localization.GetCommon("player_turn"));
                }
            }
        }

        private void SetTextTimeLine(string text) {
            arenaGui.SetTextTimeLine(text);
        }

        private void HandleSwitchBattleState(IBattleEventData action) {
            if (action.state != null) {
                // Keeps the public battleState in step with the server; events without a state
                // leave it unchanged.
                battleState = action.state.Value;
            }
        }

        /// <summary>
        /// Matches entries by character id rather than by player index, and applies only the local
        /// player's slot changes; enemy slots are never shown.
        /// </summary>
        private void HandleSetActiveSlots(IBattleEventData action) {
            if (action.players != null) {
                foreach (var battlePlayerData in action.players) {
                    if (battlePlayerData.characterId == playerCharacterId) {
                        if (battlePlayerData.slots != null) {
                            arenaGui.UpdateBattleSlotsChangeData(battlePlayerData.slots);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any wait type hides the ready button. Battle-begin and player-turn waits restart the
        /// countdown from the server's current value, end-of-turn stops it, and any other type
        /// changes nothing more.
        /// </summary>
        private void HandleSwitchWaitTurn(IBattleEventData action) {
            if (action.waitType != null) {
                arenaGui.HideButtonWaitPrepare();
                if (action.waitType == BattleWaitType.wait_battle_begin) {
                    if (action.waitDuration != null) {
                        arenaGuiControlPanel.StartWaitTimer(action.waitDuration.current);
                    }
                } else if (action.waitType == BattleWaitType.wait_player_turn) {
                    if (action.waitDuration != null) {
                        arenaGuiControlPanel.StartWaitTimer(action.waitDuration.current);
                    }
                } else if (action.waitType == BattleWaitType.wait_end_of_turn) {
                    arenaGuiControlPanel.StopWaitTimer();
                }
            }
        }

        /// <summary>
        /// Slots 0 to 2 count as magic attacks and higher slots as physical, so slot 2 gives a
        /// magic hit and slot 3 a physical one. An action without a slot id leaves the message with
        /// no hit and no type.
        /// </summary>
        private void HandleActionAttack(IBattleEventData action) {
            if (action.type == BattleEventType.action) {
                //НАЧАЛО АНИМАЦИИ
                arenaGui.DisableAllSlots();
                arenaGuiControlPanel.StopWaitTimer();

                // A new action replaces any attack still pending that never got a damage or fail
                // event.
                message = new ServerTypes.FighterDeathMessage();

                if (action.slotId != null) {
                    message.itemSlot = action.slotId.Value;
                    if (action.slotId.Value <= 2) {
                        message.magicHit = new ServerTypes.MagicHit();
                        message.type = ServerTypes.TypeAttack.magic_attack;
                    } else {
                        message.physHit = new ServerTypes.PhysHit();
                        message.type = ServerTypes.TypeAttack.phys_attack;
                    }
                }
            }
        }

        /// <summary>
        /// A damage event either completes the pending attack and plays it, or, when no attack is
        /// pending, shows and logs only poisoning ticks as a label; other damage without a pending
        /// attack is ignored.
        /// </summary>
        private void HandleDamage(IBattleEventData action) {
            if (action.type == BattleEventType.damage) {
                if (message != null) {
                    if (action.damage != null) {
                        // physHit is checked first; the action handler creates only one of the two
                        // hits.
                        if (message.physHit != null) {
                            message.physHit.damage = action.damage.Value;
                        } else if (message.magicHit != null) {
                            message.magicHit.damage = action.damage.Value;
                        }
                    }

                    string damageText = string.Empty;
                    // Poisoning damage gets a text prefix and switches on the poison particles of
                    // the defending model.
                    if (action.damageType != null) {
                        if (action.damageType.Value == DamageType.poisoning) {
                            damageText = Localization.Localization.GetCommon("poisoning") + ": ";
                            ShowModelPoisen(action.defenderId == playerIndexId, true);
                        }
                    }

                    // At the animator's hit moment the queued HP, regen, reflection and completion
                    // events are applied, so the health changes line up with the animation.
                    arenaBattleLogAnimator.OnHitMoment = OnDeferredActionsInHitMoment;

                    var playerIsAttacker = action.attackerId == playerIndexId;
                    // OnEndAnimation tells the server the client is ready for the next turn once
                    // this animation finishes.
                    arenaBattleLogAnimator.PlayAttack(playerIsAttacker, message, damageText, OnEndAnimation);
                } else {
                    if (action.damageType != null) {
                        if (action.damage != null) {
                            if (action.damageType.Value == DamageType.poisoning) {
                                var damageText = Localization.Localization.GetCommon("poisoning") + ": " + action.damage.Value;
                                arenaBattleLogAnimator.OnHitMoment = OnDeferredActionsInHitMoment;
                                arenaBattleLogAnimator.PlayDamageLabel(action.defenderId == playerIndexId, 1f, damageText);

                                var battleItemInfo = new BattleItemInfo();
                                // The log entry's isPlayer is true when the local player is not
                                // the defender.
                                battleItemInfo.isPlayer = action.defenderId != playerIndexId;
                                battleItemInfo.actionType = ActionType.Poisoning;
                                battleItemInfo.damageCount = action.damage.Value;
                                battleItemInfo.isPlayAfterNow = true;

                                if (action.slotId != null) {
                                    battleItemInfo.slotThing = action.slotId.Value;
                                }
                                battleLog.AddItem(battleItemInfo);
                            }
                        }
                    }
                }

                // Cleared even when nothing was played, so a later damage event cannot reuse this
                // attack.
                message = null;
            }
        }

        private void ShowModelPoisen(bool isPlayer, bool isEnable) {
            CharacterAnimator characterAnimator;
            if (isPlayer) {
                characterAnimator = arenaBattleLogAnimator.playerModel.characterAnimator;
            } else {
                characterAnimator = arenaBattleLogAnimator.enemyModel.characterAnimator;
            }

            characterAnimator.ShowPoisenPaticleOne(isEnable);
            characterAnimator.ShowPoisenPaticleLoop(isEnable);
        }

        /// <summary>
        /// Called only from the hit-moment replay. It shows and logs reflected physical damage
        /// above zero, passing to the label whether the local player is the defender.
        /// </summary>
        private void HandleReflectionDamage(IBattleEventData action) {
            if (action == null) {
                return;
            }

            if (action.type == BattleEventType.damage) {
                if (action.skillType != null && action.skillType.Value == SkillType.phys_damage_reflection) {
                    if (action.damage != null) {
                        var damage = action.damage.Value;
                        if (damage > 0) {
                            var words = Localization.Localization.GetCommon("reflection");
                            words += "\n";
                            words += damage;

                            arenaBattleLogAnimator.PlayDamageLabel(action.defenderId == playerIndexId, 1f, words);

                            var battleItemInfo = new BattleItemInfo();
                            battleItemInfo.isPlayer = action.defenderId != playerIndexId;
                            battleItemInfo.actionType = ActionType.Reflection;
                            battleItemInfo.damageCount = damage;
                            battleItemInfo.isPlayAfterNow = true;

                            if (action.slotId != null) {
                                battleItemInfo.slotThing = action.slotId.Value;
                            }
                            battleLog.AddItem(battleItemInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A fail event marks the pending attack as a miss or a fail (magicHit checked first) and
        /// plays it with no damage text; any other fail type plays it unchanged. Without a failType
        /// nothing plays, but the message is still cleared.
        /// </summary>
        private void HandleFail(IBattleEventData action) {
            if (action.type == BattleEventType.fail) {
                if (message != null) {
                    if (action.failType != null) {
                        switch (action.failType.Value) {
                            case BattleFailType.miss:
                                if (message.magicHit != null) {
                                    message.magicHit.miss = true;
                                } else if (message.physHit != null) {
                                    message.physHit.miss = true;
                                }
                            break;
                            case BattleFailType.fail:
                                if (message.magicHit != null) {
                                    message.magicHit.fail = true;
                                } else if (message.physHit != null) {
                                    message.physHit.fail = true;
                                }
                                break;
                        }

                        // A fail event without a slot id keeps the action's slot.
                        if (action.slotId != null)
                            message.itemSlot = action.slotId.Value;

                        arenaBattleLogAnimator.OnHitMoment = OnDeferredActionsInHitMoment;

                        var flagPlayer = action.attackerId == playerIndexId;
                        arenaBattleLogAnimator.PlayAttack(flagPlayer, message, string.Empty, OnEndAnimation);
                    }
                }

                message = null;
            }
        }

        /// <summary>
        /// Replays each queued event, in the order it arrived, through the HP, regen, reflection
        /// and completion handlers, then empties the queue; with nothing queued it does nothing.
        /// </summary>
        private void OnDeferredActionsInHitMoment() {
            if (deferredActions.Count > 0) {
                foreach (var deferredAction in deferredActions) {
                    HandleUpdateHp(deferredAction);
                    HandleRegen(deferredAction);
                    HandleReflectionDamage(deferredAction);
                    HandleBattleComplite(deferredAction);
                }
                deferredActions.Clear();
            }
        }

        private void OnEndAnimation() {
            // Sent after each attack animation ends; the reply is ignored.
            networkCommands.OnReadyForTurn(reply => { });          
        }

        /// <summary>
        /// With no recorded winner, winner 0 is passed on and the battle counts as a loss. A loss
        /// also sets isShowdAutoWindowAd, increments the saved deadCounter and saves the settings.
        /// </summary>
        private void OnShowWindowBattleResult() {
            int winner = 0;
            var isWin = false;
            if (winerIndex != null) {
                winner = winerIndex.Value;
                isWin = winerIndex.Value == playerIndexId;
            } else {
                Debug.LogError("winerIndex == 0");
            }

            // Hides any open question window before the result window appears.
            if (modalQuestionWindow.isShow()) {
                modalQuestionWindow.Hide();
            }

            AccessController<BattleController>.instance.ShowWindowBattleResult(battleResultData, playerIndexId, winner);

            if (!isWin) {
                SavedSettings.isShowdAutoWindowAd = true;

                SavedSettings.deadCounter++;
                SavedSettings.Save(false);
            }
        }

        /// <summary>
        /// Acts only on the poisoning effect. targetId chooses the avatar whose poison marker is
        /// set or removed, while removal turns off particles on the model chosen by defenderId.
        /// </summary>
        private void HandleChangeEffect(IBattleEventData action) {
            if (action.type == BattleEventType.change_effect) {
                if (action.effectValue != null) {
                    if (action.changeAction != null) {
                        if (action.effectValue.effectType == EffectType.poisoning) {
                            var flagCreate = false;
                            // Change actions other than add and remove are treated as remove.
                            if (action.changeAction.Value == ServerTypes.ChangeAction.add) {
                                flagCreate = true;
                            } else if (action.changeAction.Value == ServerTypes.ChangeAction.remove) {
                                flagCreate = false;
                            }

                            if (action.targetId == playerIndexId) {
                                if (flagCreate) {
                                    arenaGui.playerAvatar.SetPoisoning();
                                } else {
                                    arenaGui.playerAvatar.RemovePoisoning();
                                    ShowModelPoisen(action.defenderId == playerIndexId, false);
                                }
                            } else {
                                if (flagCreate) {
                                    arenaGui.enemyAvatar.SetPoisoning();
                                } else {
                                    arenaGui.enemyAvatar.RemovePoisoning();
                                    ShowModelPoisen(action.defenderId == playerIndexId, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called only from the hit-moment replay. Each player entry with an hp value sets the
        /// player avatar's health when its playerId equals playerIndexId, and the enemy avatar's
        /// health otherwise.
        /// </summary>
        private void HandleUpdateHp(IBattleEventData action) {
            if (action == null) {
                return;
            }

            if (action.players != null) {
                if (action.players.Length > 0) {
                    foreach (var actionPlayer in action.players) {
                        if (actionPlayer.hp != null) {
                            if (actionPlayer.playerId == playerIndexId) {
                                arenaGui.playerAvatar.currentHealth = actionPlayer.hp.Value;
                            } else {
                                arenaGui.enemyAvatar.currentHealth = actionPlayer.hp.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called only from the hit-moment replay; it needs a playerId and a value above zero. The
        /// log entry counts as the player's when the player is the attacker.
        /// </summary>
        private void HandleRegen(IBattleEventData action) {
            if (action == null) {
                return;
            }

            if (action.type == BattleEventType.regen) {
                if (action.playerId != null) {
                    if (action.value != null) {
                        if (action.value != null) {
                            if (action.value.Value > 0) {
                                var words = Localization.Localization.GetCommon("regeneration");
                                words += "\n";
                                words += action.value.Value;

                                var battleItemInfo = new BattleItemInfo();
                                battleItemInfo.isPlayer = action.attackerId == playerIndexId;
                                battleItemInfo.actionType = ActionType.Regen;
                                battleItemInfo.damageCount = action.value.Value;
                                battleItemInfo.isPlayAfterNow = true;

                                if (action.slotId != null) {
                                    battleItemInfo.slotThing = action.slotId.Value;
                                }

                                // Health stealing shows a regeneration label keyed on whether the
                                // player is the defender; every other skill shows a damage label
                                // keyed on whether the player is not the defender.
                                if (action.skillType.Value == SkillType.health_stealing_active) {
                                    arenaBattleLogAnimator.PlayerRegenerayionLabel(action.defenderId == playerIndexId, 1f, words);
                                } else {
                                    arenaBattleLogAnimator.PlayDamageLabel(action.defenderId != playerIndexId, 1f, words);
                                }
                                battleLog.AddItem(battleItemInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues every event that has an action, whatever its type, for the next hit-moment
        /// replay.
        /// </summary>
        private void SaveDeferredHandles(IBattleEventData action) {
            deferredActions.Add(action);
        }

        /// <summary>
        /// Stores the local player's result only when the event lists exactly two players; a null
        /// result keeps the earlier data.
        /// </summary>
        private void HandleResultBattle(IBattleEventData action) {
            if (action.players != null) {
                if (action.players.Length == 2) {
                    var resultBattle = action.players[playerIndexId].result;
                    if (resultBattle != null) {
                        battleResultData = resultBattle;
                    }
                }
            }
        }

        private void HandleGiveUp(IBattleEventData action) {
            if (action.type == BattleEventType.give_up) {
                isGiveUp = true;
            }
        }

        /// <summary>
        /// Sets the end text at once. After a 0.3 s wait, the death animation plays with whether
        /// the local player won, and its callback opens the result window.
        /// </summary>
        private void HandleBattleComplite(IBattleEventData action) {
            if (action.type == BattleEventType.battle_complete) {
                StartCoroutine(CoroutinesHalpers.WaitForSecondCallback(this, 0.3f, transform1 => {
                    var playerIsWinner = action.winnerId == playerIndexId;
                    arenaBattleLogAnimator.PlayDeadCharacter(playerIsWinner, 1f, OnShowWindowBattleResult);
                }));

                SetTextTimeLine(Localization.Localization.GetCommon("battle_end"));
            }
        }

        /// <summary>
        /// Every handler runs on every event and checks its own type or fields, so most do nothing
        /// for a given event. The winner is recorded first so that a result window opened later can
        /// read it.
        /// </summary>
        private void OnEventBattleLog(BattleEvent battleEvent) {
            if (battleEvent.action == null) {
                Debug.LogError("EventBattleEvent.BattleEvent.Action == null");
                return;
            }

            if (battleEvent.action.winnerId != null) {
                winerIndex = battleEvent.action.winnerId.Value;
            }

            HandleSwitchBattleState(battleEvent.action); //Смена состояния от сервера.
            HandleSetActiveSlots(battleEvent.action); //Дизейблим слот который был использован до этого.
            
            HandleSetActivePlayer(battleEvent.action);
            HandleSwitchWaitTurn(battleEvent.action);

            HandleActionAttack(battleEvent.action);

            HandleDamage(battleEvent.action);
            
            HandleFail(battleEvent.action);

            HandleChangeEffect(battleEvent.action);
            

            HandleResultBattle(battleEvent.action);

            HandleGiveUp(battleEvent.action);
            // After a give-up, completion is handled on each event straight away rather than
            // waiting for a hit moment.
            if (isGiveUp) {
                HandleBattleComplite(battleEvent.action);
            }
            // The event is queued only after the handlers have run, and it is replayed at the next
            // hit moment together with any earlier events still queued.
            SaveDeferredHandles(battleEvent.action);
        }
    }
}
