/*
 * Receives battle state and battle log events from the web socket and decides when to open the
 * battle scene. Init must run first, since it registers both listeners and creates the log list.
 * The first state message is kept in initBattleInfo, and later ones are dropped until the result
 * window clears it. While frozen by StartFrize, the kept state waits until EndFrize passes it to
 * StartBattle. StartBattle either shows a timed "you are attacked" window to the local defender,
 * or freezes battle events and opens the arena scene at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Arena;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.FrozenUtils;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.GameControllerScripts
{
	public class BattleController : AccessController<BattleController>
	{
	    public WindowResultBattle windowResultBattle;
	    public WindowYouAreAttacked windowYouAreAttacked;

	    /// <summary>
	    /// Every battle event received since Init, in arrival order; nothing here clears it.
	    /// </summary>
	    public List<EventBattleEvent.BattleEvent> logFromServer { get; private set; }
	    /// <summary>
	    /// The first battle state received; while it is non-null, later state messages are ignored.
	    /// </summary>
	    public EventBattleInfo.BattleStateInfo initBattleInfo { get; set; }

	    public Action<EventBattleEvent.BattleEvent> OnEventBattleLog;

	    /// <summary>
	    /// When true, an incoming first state is stored but not started; EndFrize starts it.
	    /// </summary>
	    private bool isFrize = false;


	    /// <summary>
	    /// Length in seconds of the countdown before the arena opens for an attacked player.
	    /// </summary>
	    public float durationTimer = 3;

	    private WebSocketEvent webSocketEvent;
        public void Init()
        {
            instance = this;
            logFromServer = new List<EventBattleEvent.BattleEvent>();
            WebSocketEvent socketEvent = new EventBattleInfo(OnEventBattleInfo);
            WebSocketClient.AddEventListener(socketEvent);

            socketEvent = new EventBattleEvent(OnEventBattleEvent);
            WebSocketClient.AddEventListener(socketEvent);
        }

        public void ShowWindowBattleResult(EventBattleInfo.BattleResultData battleResultData, int playerIndexId, int winerIndex)
        {
            // Clearing the stored state lets the next battle-state message start a new battle.
            initBattleInfo = null;
            windowResultBattle.ShowWindow(battleResultData, playerIndexId, winerIndex);
            windowResultBattle.OnClose = () =>
            {
                windowResultBattle.Hide();
                // After closing, the player goes back to the labyrinth if in one, otherwise to the
                // map scene.
                if (LabyrinthController.instance.IsInLabyrinth())
                    LabyrinthController.instance.ReturnToLabiryth();
                else
                {
                    LoadScene.Load("Map3dScene", false);
                }
            };

        }

        /// <summary>
        /// Counts down by frame time and calls OnEndTimer once the timer reaches zero or below;
        /// either callback may be null.
        /// </summary>
        IEnumerator TimerWait(float duration, Action<float> OnTime, Action OnEndTimer)
        {
            // Without this wait, the first progress update would run inside StartCoroutine, before
            // EnemyPlayerAttackPlayer has shown the window.
            yield return null;
            float timer = duration;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                if (OnTime != null)
                    OnTime(timer / duration);
                yield return null;
            }
            if (OnEndTimer != null)
                OnEndTimer();
        }

        /// <summary>
        /// Shows the countdown window, then enters battle when the timer ends; durationTimer is in
        /// seconds. indexPlayer is the local defender's place in info.players.
        /// </summary>
        private void EnemyPlayerAttackPlayer(EventBattleInfo.BattleStateInfo info, int indexPlayer)
        {
            StartCoroutine(
                TimerWait(durationTimer,
                f => { windowYouAreAttacked.progressLine.SetProgress(f); },
                () =>
                {
                    windowYouAreAttacked.OnPressClose();
                    // Battle events are frozen before the scene starts, the same as on the direct
                    // path in StartBattle.
                    FrozeEventsUtils.FrozeBattleEvents();
                    ArenaMain.StartSceneBattle(info,false);
                }));

            windowYouAreAttacked.ShowWindow(info, indexPlayer);
            windowResultBattle.Hide();
        }

        public void OnEventBattleEvent(EventBattleEvent.BattleEvent reply)
        {
            logFromServer.Add(reply);
            if (OnEventBattleLog != null)
                OnEventBattleLog(reply);
        }

        public void OnEventBattleInfo(EventBattleInfo.BattleStateInfo reply)
        {
            // Only the first state is acted on; ShowWindowBattleResult resets initBattleInfo so
            // that a later message can start again.
            if (initBattleInfo == null)
            {
                initBattleInfo = reply;
                if (!isFrize)
                {
                    StartBattle(reply);
                }
            }
        }

        void StartBattle(EventBattleInfo.BattleStateInfo reply)
        {
            // The countdown path needs a waiting battle with exactly two players; any other state,
            // including null players, opens the arena at once.
            if (reply.state == EventBattleInfo.BattleState.waiting && reply.players != null && reply.players.Length == 2)
            {
                // In an arena battle the local defender must be in slot 0, and in other types in
                // slot 1; if the local character is not in that slot, the code falls through to
                // start directly.
                if (reply.battleType == EventBattleInfo.BattleType.arena)
                {
                    if (reply.players[0].characterId == GlobalGameInfo.activeCharacterId)
                    {
                        EnemyPlayerAttackPlayer(reply, 0);
                        return;
                    }
                }
                else
                {
                    if (reply.players[1].characterId == GlobalGameInfo.activeCharacterId)
                    {
                        EnemyPlayerAttackPlayer(reply, 1);
                        return;
                    }
                }


            }

            FrozeEventsUtils.FrozeBattleEvents();
            ArenaMain.StartSceneBattle(reply, false);
        }

	    public void StartFrize()
	    {
	        isFrize = true;
	    }

	    /// <summary>
	    /// True from the first state message until the result window is shown.
	    /// </summary>
	    public bool IsBattleEnable()
	    {
	        return initBattleInfo != null;
	    }

	    /// <summary>
	    /// Returns true only when a freeze was active and a stored state was then started; a second
	    /// call returns false.
	    /// </summary>
	    public bool EndFrize()
	    {
	        if (isFrize)
	        {
	            isFrize = false;

	            if (initBattleInfo != null)
	            {
	                StartBattle(initBattleInfo);
	                return true;
	            }
	        }
	        return false;
	    }

        void Awake()
        {

        }
    }
}
