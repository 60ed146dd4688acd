/*
 * Turns on one of five effect objects for a place. It picks the effect matching the fraction of
 * the place's first keeper, or noSetEffect when the place, its keepers or a recognised fraction is
 * missing.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
    public class PowerPlaceColor : MonoBehaviour
    {
        public Transform noSetEffect;
        public Transform vampireEffect;
        public Transform hunterEffect;
        public Transform witchEffect;
        public Transform werewolfEffect;

        /// <summary>
        /// Only keepers[0] decides the effect; later keepers are ignored.
        /// </summary>
        public void SetParticleEffect(PlaceInfo placeInfo) {
            
            if (placeInfo != null)
            {
                if (placeInfo.keepers != null && placeInfo.keepers.Length > 0)
                {
                    if (placeInfo.keepers[0].fraction == GameEnums.Fraction.hunter)
                    {
                        UpdateEffectObject(hunterEffect);
                    }
                    else if (placeInfo.keepers[0].fraction == GameEnums.Fraction.witch)
                    {
                        UpdateEffectObject(witchEffect);
                    }
                    else if (placeInfo.keepers[0].fraction == GameEnums.Fraction.werewolf)
                    {
                        UpdateEffectObject(werewolfEffect);
                    }
                    else if (placeInfo.keepers[0].fraction == GameEnums.Fraction.vampire)
                    {
                        UpdateEffectObject(vampireEffect);
                    }
                    else
                    {
                        SetDefaultEffect();
                    }
                }
                else
                {
                    SetDefaultEffect();
                }
            }
            else
            {
                SetDefaultEffect();
            }
        }
        /// <summary>
        /// Unlike UpdateEffectObject, this always resets all effects, even when noSetEffect is
        /// already on.
        /// </summary>
        private void SetDefaultEffect() {
            DisableAllEffects();
            noSetEffect.gameObject.SetActive(true);
        }
        /// <summary>
        /// An effect that is already active is left untouched, so repeated calls for the same
        /// fraction do not toggle it off and on. Because every switch first disables all five, only
        /// the chosen effect stays active.
        /// </summary>
        private void UpdateEffectObject(Transform tr) {
            if (!tr.gameObject.activeSelf)
            {
                DisableAllEffects();
                tr.gameObject.SetActive(true);
            }
        }
        private void DisableAllEffects() {
            noSetEffect.gameObject.SetActive(false);
            vampireEffect.gameObject.SetActive(false);
            hunterEffect.gameObject.SetActive(false);
            witchEffect.gameObject.SetActive(false);
            werewolfEffect.gameObject.SetActive(false);
        }
	}
}
