/*
 * Lets scene objects start an attack on another player: records the player_attacks analytics
 * event, then calls the static AttacksController sender.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d {
	public class AttacksHandler : MonoBehaviour
	{
		 
		public void PlayerAttackToOtherPlayer(long idAttacked) {
			UnityAnalytics.SendStringEvent("player_attacks");
			AttacksController.PlayerAttackToOtherPlayer(idAttacked);
		} 
	}
}
