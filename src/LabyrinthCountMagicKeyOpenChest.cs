/*
 * Shows in a label how many "chess_open_spell" items the current character holds, listening for
 * character updates only while enabled. OnCharUpdate ignores its arguments and reads the global
 * character info instead.
 */
using StatsUtils = Assets.AR_RPG.Scripts.Utils.StatsUtils;
using System.Linq;
using UnityEngine;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI.UpdateEvents;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts;
using UnityEngine.UI;

public class LabyrinthCountMagicKeyOpenChest : MonoBehaviour, IListenerCharUpdate{

	[SerializeField]
	private Text label;

	void OnEnable(){
		UpdateStateHandler.AddListener(this);
	}

	void OnDisable(){
		UpdateStateHandler.RemoveListener(this);
	}

	public bool isUpdateStatToInit {
		get {
			return true;
		}
	}

	public void OnCharUpdate(long objectId, StatsUtils.StatsCollection stats){

		var charInfo = Assets.AR_RPG.Scripts.GlobalGameInfo.currentPlayerCharacterInfo;
		var count = "0";
		// Shows "0" when there is no character, inventory, item list or matching item.
		if (charInfo != null && charInfo.inventory != null && charInfo.inventory.items != null) {
			// Only the first matching entry is counted, so separate stacks with the same id are
			// not summed.
			var magicOpenChessItem = charInfo.inventory.items.FirstOrDefault (x => x.itemId == "chess_open_spell");
			if (magicOpenChessItem != null) {
				count = magicOpenChessItem.count.ToString ();
			}
		}
		label.text = count;
	}

	public void OnPlayerCharUpdate(long objectId, StatsUtils.StatsCollection stats){
		
	}
}
