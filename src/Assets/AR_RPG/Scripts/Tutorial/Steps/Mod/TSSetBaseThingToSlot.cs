/*
 * Gives the current character its fraction's base item in slot 0 and pushes the changed character
 * info to UpdateObjectsFromApi.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSSetBaseThingToSlot : TutorialStepBase
	{
		public override void EnterStep(TutorialSteps learningSteps)
		{
			var currentChar = GlobalGameInfo.currentPlayerCharacterInfo;
			if (currentChar != null)
			{
			    var list = new List<InventoryItem>();
                // Ниже добавил ради обучалки в моде. При регистрации не было "вещей в слотах"         
			    GameEnums.Fraction fraction = currentChar.stats.GetEnum<GameEnums.Fraction>("fraction");
                FractionJsonInfo fractionInfo;
			    // For a fraction missing from dictFractionsInfo, the inventory is left as it was,
			    // but the character info is still pushed.
			    if (GameResources.dictFractionsInfo.TryGetValue(fraction, out fractionInfo))
			    {
			        var item = new InventoryItem();
			        item.itemId = fractionInfo.baseItemId;
			        item.count = 1;
			        item.useCount = 0;
			        item.slot = 0;
			        list.Add(item);

			        // Replaces the whole item array, so any items the character had are dropped.
			        currentChar.inventory.items = list.ToArray();
			    }


				UpdateObjectsFromApi.instance.OnCharInfoEvent(currentChar);
			}
			else
			{
				// Without a character only an error is logged; the step still exits.
				Debug.LogError("TSUpdateCharInfo currentChar == null");
			}
			ExitStep();
		}
	}
}
