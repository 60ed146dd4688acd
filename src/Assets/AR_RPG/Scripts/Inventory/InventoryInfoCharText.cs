/*
 * Builds the character stats text: a damage line and a health line when those stats exist, then a
 * dodge line that adds equipped item bonuses to the base dodge chance. SetCharInfo fills a
 * StringBuilder, CalcDodgeChance appends its line to that same builder, and the finished text is
 * assigned to the text component in one step.
 */
using System.Linq;
using System.Text;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryInfoCharText : MonoBehaviour
    {
        public TextMeshProUGUI text;

        /// <summary>
        /// Inventory slot numbers whose equipped items count toward dodge; items in other slots are
        /// ignored by CalcDodgeChance.
        /// </summary>
        public int[] slotsIndex;

        public void SetCharInfo(CharInfo charInfo)
        {
            var stats = charInfo.stats;
            var sb= new StringBuilder();

            // A null result leaves the line out entirely instead of showing zero.
            int? physDamage = stats.GetInt("phys_damage");
            if (physDamage != null)
                sb.AppendLine(Localization.Localization.GetCommon("_damage") + ": " + physDamage);

            int? health = stats.GetInt("health");
            if (health != null)
                sb.AppendLine(Localization.Localization.GetCommon("health") + ": " + health);

            CalcDodgeChance(charInfo, sb);

            text.text = sb.ToString();
        }


        /// <summary>
        /// Always appends a dodge line, even as "0%" when there is neither a base stat nor any
        /// bonus.
        /// </summary>
        public void CalcDodgeChance(CharInfo charInfo, StringBuilder sb)
        {
            var stats = charInfo.stats;
            int dodge = 0;
            float? dodgeChace = stats.GetFloat("phys_dodge_chance");
            if (dodgeChace != null)
                dodge = (int) (dodgeChace.Value * 100f);

            if (charInfo.inventory != null
                && charInfo.inventory.items != null)
            {

                // Each listed slot looks its item up again, so a slot number listed twice is
                // counted twice.
                foreach (int slot in slotsIndex)
                {
                    // Errors are caught per slot, so one bad item is logged and the remaining
                    // slots still count.
                    try
                    {
                        var item = charInfo.inventory.items.FirstOrDefault(x => x.slot == slot);
                        if (item != null)
                        {
                            var info = GameResources.GetThingInfo(item.itemId);
                            if (info != null)
                            {
                                var defendStats = info.defendStats;
                                if (defendStats != null)
                                {
                                    foreach (var defendStat in defendStats)
                                    {
                                        if (defendStat.stat == "phys_dodge_chance")
                                        {
                                            // Bonuses with a condition are skipped; only
                                            // unconditional ones are summed.
                                            if (string.IsNullOrEmpty(defendStat.cond))
                                            {
                                                // Values look like "5%"; stripping the sign leaves
                                                // "5", which adds 5. A value that still fails to
                                                // parse adds 0, so with base 15 and one "5%" item
                                                // the line reads "20%".
                                                string currentValue =defendStat.value.Replace("%", string.Empty);
                                                int currentInt = 0;
                                                int.TryParse(currentValue, out currentInt);
                                                dodge += currentInt;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            sb.AppendLine(Localization.Localization.GetCommon("dodge") + ": " + dodge + "%");
        }
    }
}
