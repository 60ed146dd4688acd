/*
 * Builds the multi-line text describing an item's skills from its game-resource definition. Each
 * skill becomes a block: an optional passive header, then one line per stat. Each stat line holds
 * the localized stat name, sprite tags for any fractions the stat applies against, and the value.
 * Returns an empty string for an unknown item or one without skills.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using static Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleInfo;
using Assets.NetworkApi.Scripts.Api.Scripts;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class DescriptionInfoText :MonoBehaviour
    {
        [SerializeField]
        public FractionByImageIdComponent fractionByImageIdComponent;
        public string GetThingsLocalizeInfo(string itemId)
        {
            string skills = string.Empty;
            var item = GameResources.GetThingInfo(itemId);
            if (item != null)
            {
                if (item.skills != null)
                {
                    foreach (var skill in item.skills)
                    {
                        StringBuilder skillInfoBuilder = new StringBuilder();
                        if (skill.skill == SkillType.passive)
                        {
                            skillInfoBuilder.AppendLine(Localization.Localization.GetCommon("passive_skill"));
                        }
                        if (skill.stats != null)
                        {
                            foreach (StatFunction statFunction in skill.stats)
                            {
                                string statName = Localization.Localization.GetThingsSkillsStats(statFunction.stat);
                                // Example: a stat limited to two fractions mapped to sprite
                                // indexes 2 and 5 reads as the stat name, the localized "against"
                                // text, "<sprite=2> <sprite=5>", then ": value". An unmapped
                                // fraction adds an empty string between the spaces.
                                if (statFunction.cond != null && statFunction.cond.fractions != null)
                                {
                                    List<string> fractionImage = new List<string>();

                                    foreach (GameEnums.Fraction fraction in statFunction.cond.fractions)
                                    {
                                        string image = fractionByImageIdComponent.GetSpriteImage(fraction);
                                        fractionImage.Add(image);
                                    }

                                    statName += " " + Localization.Localization.GetCommon("against") + " " + string.Join(" ", fractionImage.ToArray());
                                }
                                string value = statFunction.value;
                                // Only this one placeholder in the value is replaced with
                                // localized text; any other stat references stay as raw text.
                                value = value.Replace("stat.base_phys_damage", Localization.Localization.GetCommon("base_phys_damage"));
                                statName += ": " + value;
                                skillInfoBuilder.AppendLine(statName);
                            }
                        }
                        skills += skillInfoBuilder.ToString();
                    }
                }
                
            }

            return skills;
        }        
    }
}
