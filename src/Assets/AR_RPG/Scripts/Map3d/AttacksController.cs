/*
 * Receives battle results pushed over the web socket and decides how the player reaches the arena.
 * Init must be called first to set the shared instance and register the battle result listener.
 * Each BattleSnap then freezes battle events, clears the pushed battle id, and is split by whether
 * the active character's fighter index equals attackerId. The attacking side marks the battle as
 * played at once. The attacked side first runs a countdown that drives the attacked window's
 * progress line. PlayerAttackToOtherPlayer is the outgoing side.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.FrozenUtils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.WebSocket;
using static ServerTypes;
using UnityEngine;
using LitJson;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Network;

namespace Assets.AR_RPG.Scripts.Map3d {
	public class AttacksController : AccessController<AttacksController> {
		
		public bool isBattlePlayed { get; private set; }

		private WebSocketEvent attackEvent;
		 
		public TextAsset debugJsonAttack;

		/// <summary>
		/// Sends an Attack command carrying the target's objectId through NetworkController.
		/// </summary>
		public static void PlayerAttackToOtherPlayer(long idAttacked,Action<Attack.Reply> OnReply = null) {
			var attack = new Attack(new Attack.Params { objectId = idAttacked });
			NetworkController.SendBackToReply(attack, (Attack.Reply reply) => {});
		}

		public void Init() {
			instance = this;
			ConnectEvents();
		}
		
		void Start () {
		}

		private static Action<Attack.Reply> act;
		public float durationTimer = 5;//время ожидания с предложением напападения

		public Windows.WindowResultBattle windowResultBattle;//Показать окно с результ битвы
		public Windows.WindowYouAreAttacked windowYouAreAttacked;//Показать окно с предложением напападения 
		
		private void ConnectEvents() {
			attackEvent = new Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleResult(OnBattleResultEvent);
			WebSocketClient.AddEventListener(attackEvent);
		}

		public void StartAttackDebug()
		{
			// Parses the debugJsonAttack asset with LitJson and feeds it through the same path as
			// a pushed event, so the flow can run without a server.
			var battleSnap = JsonMapper.ToObject<ServerTypes.BattleSnap>(debugJsonAttack.text);
			OnBattleResultEvent(battleSnap);
		}
		
		private void OnBattleResultEvent(ServerTypes.BattleSnap battleSnap) {
			UnityEngine.Debug.Log("OnBattleResultEvent");
			FrozeEventsUtils.FrozeBattleEvents(); 

			WebSocketEvents.IsRestartAfterExecute = true;
			GlobalGameInfo.battleIdFromPush = -1;
			
			//Ищем ID текущего игрока
			var indexPlayer = GetIndexPlayer(battleSnap);
			
			//проверяем, если атакуют нашего игрока или мы атакуем противника
			if (indexPlayer == battleSnap.attackerId) {
				PlayerAttackEnemyPlayer(battleSnap);

			} else //nas atakuyut
			  {
				EnemyPlayerAttackPlayer(battleSnap);
			}
		}

		private void LoadArena(BattleSnap info) {
			isBattlePlayed = true;
		}
		
		private void PlayerAttackEnemyPlayer(BattleSnap info) {
			//если атакуем игрока то 
			//загружаем сцену сразу
			LoadArena(info);
		}
		
		/// <summary>
		/// Waits one frame, then counts duration down by frame time and reports the remaining
		/// fraction. With duration 5 and a 0.02 s frame the first report is 4.98 / 5 = 0.996. The
		/// last report can dip just below zero before OnEndTimer runs.
		/// </summary>
		private IEnumerator TimerWait(float duration, Action<float> OnTime, Action OnEndTimer) {
			yield return null;

			var timer = duration;
			while (timer > 0) {
				timer -= Time.deltaTime;

				if (OnTime != null) {
					OnTime(timer / duration);
				}

				yield return null;
			}

			if (OnEndTimer != null) {
				OnEndTimer();
			}
		}
		
		private void EnemyPlayerAttackPlayer(BattleSnap info) {
			StartCoroutine(TimerWait(durationTimer, f => {
				windowYouAreAttacked.progressLine.SetProgress(f);
			}, () => {
				windowYouAreAttacked.OnPressClose();
				LoadArena(info);	
			}));
		}
		
		/// <summary>
		/// Returns the index in fighters of the entry whose characterId is the active character, or
		/// -1 when none matches. An unset activeCharacterId (-1) is logged, but the search still
		/// runs.
		/// </summary>
		public static int GetIndexPlayer(BattleSnap info) {
			//проверяем, если атакуют нашего игрока или мы атакуем противника
			var activeCharacterId = GlobalGameInfo.activeCharacterId;
			if (activeCharacterId == -1) {
				UnityEngine.Debug.LogError("activeCharacterId is -1");
			}
			
			for (int i = 0; i < info.fighters.Length; i++) {
				if (info.fighters[i].characterId == activeCharacterId) {
					return i;
				}
			}

			return -1;
		}

		public void CloseWindows()
		{
			if (windowResultBattle.IsShow())
			{
				windowResultBattle.Hide();
			}
		}
	}
}
