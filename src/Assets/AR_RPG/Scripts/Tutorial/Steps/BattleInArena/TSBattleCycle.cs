/*
 * Plays a scripted tutorial fight that alternates a player turn and an enemy turn until the
 * player's hit points reach zero, then ends the step. Each turn uses other step components only as
 * event senders, calling their SendEvent-style methods without entering them as steps. A player
 * turn opens the slots, shows the countdown, and waits for a slot press or for waitSeconds to run
 * out in Update. An enemy turn subtracts enemyDamage and pushes the new hit points.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Arena;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSBattleCycle : TutorialStepBase
	{
		public TSEnableDisableSlots enableSlots;
		public TSEnableDisableSlots disableAllSlots;
		public TSRunTimer timerWaitPlayer;
		public TSAttackSlotTo playerAttackToEnemy;
		public TSAttackSlotTo enemyAttackToPlayer;
		public TSSetHpLevel setHpLevel;
		public TSResultWindow resultWindow;

		public ArenaThingItem[] arenaThingItem;
		public int                    waitSeconds;
		private float                 waitTime;

		public int enemyDamage = 50;
		public int hpPlayerLevel = 200;

		private bool waitPress = true;
		/// <summary>
		/// float.MaxValue keeps Update from firing, because subtracting a frame's time leaves it
		/// unchanged; StartTimer arms it.
		/// </summary>
		private float timer = float.MaxValue;


		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			StartCoroutine(PlayCycle());
		}


		private IEnumerator PlayCycle()
		{
			// With the defaults 200 and 50 the loop runs four rounds; it finishes only if
			// enemyDamage is above zero.
			while (hpPlayerLevel > 0)
			{
				yield return StartCoroutine(PlayerAttackToEnemy());
				yield return StartCoroutine(EnemyAttackToPlayer());
			}
			ExitStep();
		}


		private IEnumerator PlayerAttackToEnemy()
		{
			//Включаем умение
			enableSlots.SendEvent();

			//Ставим время при котором игрок выбирает умение
			timerWaitPlayer.SetActivePlayer();
			timerWaitPlayer.SentTimer();

			StartTimer();

			waitPress = true;
			waitTime = 0;
			foreach (var item in arenaThingItem)
			{
				item.OnPressItem = OnPressItem;
			}

			while (waitPress)
			{
				yield return null;
			}
			StopTimer();

			yield return new WaitForSeconds(waitTime);
		}


		private void OnPressItem(ArenaThingItem pressItems)
		{
			Debug.Log("OnPressItem");
			foreach (var item in arenaThingItem)
			{
				item.OnPressItem = null;
			}
			// Both a real press and the timeout land here, so the pause after every player turn is
			// three seconds.
			waitTime = 3;
			waitPress = false;
			//Отключаем все умения
			disableAllSlots.SendEvent();
			//Атакуем врага
			playerAttackToEnemy.SendEvent();
		}


		private IEnumerator EnemyAttackToPlayer()
		{
			//Отключаем все умения
			disableAllSlots.SendEvent();

			//Атакуем игрока
			enemyAttackToPlayer.damageCount = enemyDamage;
			enemyAttackToPlayer.SendEvent();
			hpPlayerLevel -= enemyDamage;

			if (hpPlayerLevel <= 0)
			{
				hpPlayerLevel = 0;
			}
			setHpLevel.hpLevel = hpPlayerLevel;
			setHpLevel.SendEvent();

			//Вывод окна завершения
			if (hpPlayerLevel <= 0)
			{
				resultWindow.SendEvent();
			}

			yield return new WaitForSeconds(3);
		}

		private void StartTimer()
		{
			timer = waitSeconds;
		}


		private void StopTimer()
		{
			timer = float.MaxValue;
		}


		private void Update()
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				// Reset before the call so the timeout fires once per turn.
				timer = float.MaxValue;
				OnPressItem(null);
			}
		}
	}
}
