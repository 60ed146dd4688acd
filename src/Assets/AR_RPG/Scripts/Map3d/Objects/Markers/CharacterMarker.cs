/*
 * Drives a pooled character marker from character info. SetCharInfo accepts info only for this
 * marker's id. It then picks the invisible, dead or normal materials, the one- or two-weapon pose
 * from the equipped weapon slots, and the hat. OnAfterCreate plays the spawn and tutorial effects,
 * and IsLevelUp tracks level changes between updates. ResetByPool clears that tracking and stops
 * the effects before the object is reused.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class CharacterMarker : MovingMarker
    {
        /// <summary>
        /// Last seen level; -1 means no level has been seen since creation or the last pool reset.
        /// </summary>
        protected int levelOld = -1;

        public override void ResetByPool()
        {
            // Cleared so that the first info after reuse only records the level instead of
            // reporting a level-up.
            levelOld = -1;
            model.StopMarkerEffects();
            base.ResetByPool();
        }

        public override void OnAfterCreate()
        {
            var charInfo = GlobalGameInfo.GetCharInfoById(objectId);

            if (charInfo != null)
            {
                // Only the undead fraction gets the creation effect.
                var fraction = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");

                if (fraction == GameEnums.Fraction.undead)
                {
                    model.PlayCreateEffect();
                }

                if (charInfo.isShowTuttorialMarker)
                {
                    model.PlayMarkerTutorialEffect(1f);
                }
            }
        }

        public virtual void SetCharInfo(long id, CharInfo charInfo)
        {
            // Null info, or info whose id differs from objectId, is ignored.
            if (charInfo == null || objectId != id)
            {
                return;
            }

            UpdateModel(id, charInfo);
            UpdateWeaponModel(charInfo);
            UpdateChristmasHat(charInfo);
        }

        /// <summary>
        /// The first known level is only recorded, and the call returns false. Later calls return
        /// true whenever the level differs, up or down; for example, levels 5, 5, 6 return false,
        /// false, true. A missing level leaves the stored value unchanged.
        /// </summary>
        protected bool IsLevelUp(CharInfo charInfo)
        {
            var nLevel = charInfo.stats.GetInt("level");

            if (nLevel != null)
            {
                if (levelOld == -1)
                {
                    levelOld = nLevel.Value;
                }
                else
                {
                    if (levelOld != nLevel.Value)
                    {
                        levelOld = nLevel.Value;

                        return true;
                    }
                }
            }

            return false;
        }

        private void UpdateModel(long id, CharInfo charInfo)
        {
            // Invisibility is checked before death, so an invisible dead character shows the
            // invisible materials.
            if (CheckStat("invisible", charInfo))
            {
                model.SetInvisibleModel();
                return;
            }

            if (CheckStat("is_dead", charInfo))
            {
                model.SetDeadModel();
                return;
            }

            model.SetNormalModel();
        }

        /// <summary>
        /// True only when the stat exists and is true. A missing stat gives false, and null stats
        /// are also logged.
        /// </summary>
        private bool CheckStat(string stat, CharInfo charInfo)
        {
            if (charInfo.stats == null)
            {
                Debug.LogError("CharacterMarker.CheckStat - charInfo == null , stat - " + stat);
                return false;
            }

            var boolCheck = charInfo.stats.GetBool(stat);

            if (boolCheck != null && boolCheck.Value == true)
            {
                return true;
            }

            return false;
        }

        private void UpdateWeaponModel(CharInfo charInfo)
        {
            if (charInfo.inventory != null)
            {
                if (GameResources.characterDetails != null)
                {
                    var slots = GameResources.characterDetails.character.paperDoll.slots;

                    var weaponSlots = new List<int>();

                    // Collects the paper-doll slot indices of weapon type; for example, slots
                    // Weapon, Armor, Weapon give indices 0 and 2.
                    for (int i = 0; i < slots.Length; i++)
                    {
                        if (slots[i] == GameInformation.ThingTypes.Type.Weapon)
                        {
                            weaponSlots.Add(i);
                        }
                    }

                    // With items in slots 0 and 2, this counts 2 and selects the two-weapon mode;
                    // zero or one weapon selects one.
                    var weaponCount = charInfo.inventory.items.Count(x => weaponSlots.Contains(x.slot));

                    if (weaponCount <= 1)
                    {
                        model.characterAnimator.SwitchWeaponsOneOrTwo(false);
                    }
                    else
                    {
                        model.characterAnimator.SwitchWeaponsOneOrTwo(true);
                    }
                }
                else
                {
                    Debug.LogError("GlobalGameInfo.characterDetails == null");
                }
            }
        }

        /// <summary>
        /// The hat is shown only for a christmas_hat item with a slot of zero or more. Every other
        /// case, including a null inventory or missing character details, falls through to removing
        /// it.
        /// </summary>
        private void UpdateChristmasHat(CharInfo charInfo)
        {
            if (charInfo.inventory != null)
            {
                if (GameResources.characterDetails != null)
                {
                    foreach (var itemInv in charInfo.inventory.items)
                    {
                        if (itemInv.itemId == "christmas_hat")
                        {
                            if (itemInv.slot >= 0)
                            {
                                model.characterAnimator.SetHat();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("GlobalGameInfo.characterDetails == null");
                }
            }

            model.characterAnimator.RemoveHat();
            return;
        }
    }
}
