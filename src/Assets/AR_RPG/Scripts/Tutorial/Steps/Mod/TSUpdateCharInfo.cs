/*
 * Edits the cached player character locally and then pushes it through
 * UpdateObjectsFromApi.OnCharInfoEvent as though it came from the server. Each flag enables one
 * edit, and the edits run in a fixed order: gold, replacing the inventory, marking is_dead, then
 * appending the fraction's base item. With no current character nothing is edited, an error is
 * logged, and the step still ends.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.DataFromApi;
    using Assets.AR_RPG.Scripts.GameInformation;
    using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class TSUpdateCharInfo : TutorialStepBase
    {
        [Header("Gold")]
        public bool setGold;
        public int countGold;
        [Header("Set stats")]
        public bool setStats;
        public bool setDead;
        [Header("SetThings")]
        public bool addBaseThingFraction;

        public bool setThings;
        public InventoryItem[] inventoryItems;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            CharInfo currentChar = GlobalGameInfo.currentPlayerCharacterInfo;

            if (currentChar != null)
            {
                if (setGold)
                {
                    currentChar.stats.UpdateState("gold", countGold.ToString());
                }

                if (setThings)
                {
                    // Replaces the whole inventory with the inspector array; it is not a merge.
                    currentChar.inventory.items = inventoryItems;
                }

                if (setStats)
                {
                    currentChar.stats.UpdateState("is_dead", "1");
                }

                // Runs after setThings, so the base item is appended to the replaced inventory:
                // two inspector items become three.
                if (addBaseThingFraction)
                {
                    List<InventoryItem> thingList = currentChar.inventory.items.ToList();
                    var fractionType = currentChar.stats.GetEnum<GameEnums.Fraction>("fraction");

                    FractionJsonInfo fraction;
                    // If the character's fraction has no entry in GameResources.dictFractionsInfo,
                    // no item is added and the inventory stays as it is.
                    if (GameResources.dictFractionsInfo.TryGetValue(fractionType, out fraction))
                    {
                        InventoryItem item = new InventoryItem();
                        item.itemId = fraction.baseItemId;
                        item.count = 1;
                        item.useCount = 0;
                        item.slot = -1;
                        thingList.Add(item);
                        currentChar.inventory.items = thingList.ToArray();
                    }
                }

                UpdateObjectsFromApi.instance.OnCharInfoEvent(currentChar);
            }
            else
            {
                Debug.LogError("TSUpdateCharInfo currentChar == null");
            }

            ExitStep();
        }
    }
}
