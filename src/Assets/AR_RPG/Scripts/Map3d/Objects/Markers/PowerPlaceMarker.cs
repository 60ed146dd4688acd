/*
 * Shows a map place that starts as a clot and becomes a power place. UpdateInfo reads the
 * PlaceInfo by objectId, refreshes the flag, picks a particle effect from the first keeper's
 * fraction, and shows the coin when the current player is a keeper. It then chooses an animator
 * bool from age, foundationDate and commissioningDate, where -1 means the date is unset.
 * CustomUpdate re-applies the last requested bool every 0.3 s if the animator holds another value.
 * ResetByPool clears all four bools and the state so the marker can be reused.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Utils.Asset;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class PowerPlaceMarker : CollisionTransparency, IPoolNameType
	{
		public enum PlaceCrateState
		{
			IsSet,
			SetToPowerPlace,
			SetClot
		}

		[Header("PowerPlaceMarker")]
		public Animator animatorNormal;
		public FlagToPowerPlace flagToPowerPlace;
		public Transform noSetEffect;
		public Transform vampireEffect;
		public Transform hunterEffect;
		public Transform witchEffect;
		public Transform werewolfEffect;
		public Transform coiRoot;
		/// <summary>
		/// The last bool requested through SetAnimation, with its value; CustomUpdate re-applies
		/// it. It is null until the first request.
		/// </summary>
		private string animationNameSet;
		private bool animationValueSet;
		/// <summary>
		/// The previous stage, used to choose the clot-to-power-place animation.
		/// </summary>
		private PlaceCrateState placeCrateState;
		/// <summary>
		/// Countdown in seconds to the next re-check in CustomUpdate.
		/// </summary>
		private float waitTime;

		public override Type typeObject { get { return Type.PowerPlace; } }

		public override bool IsCanCarture
		{
			get { return true; }
		}

		public override float MinDistanceAction
		{
			get { return GlobalValues.stashCleanOutDistanceKm; }
		}

		protected override void ShowNormal()
		{
			base.ShowNormal();
			// The flag is refreshed after each switch between the normal and transparent look.
			flagToPowerPlace.SetEarlierFlag();
		}

		protected override void ShowTransparency()
		{
			base.ShowTransparency();
			flagToPowerPlace.SetEarlierFlag();
		}

		private void SetParticleEffect(PlaceInfo placeInfo)
		{
			if (placeInfo != null)
			{
				if (placeInfo.keepers != null && placeInfo.keepers.Length > 0)
				{
					// Only the first keeper decides the effect; any other fraction falls to the
					// default effect.
					switch (placeInfo.keepers[0].fraction)
					{
						case GameEnums.Fraction.hunter:
							UpdateEffectObject(hunterEffect);
							break;
						case GameEnums.Fraction.witch:
							UpdateEffectObject(witchEffect);
							break;
						case GameEnums.Fraction.werewolf:
							UpdateEffectObject(werewolfEffect);
							break;
						case GameEnums.Fraction.vampire:
							UpdateEffectObject(vampireEffect);
							break;
						default:
							SetDefaultEffect();
							break;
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

		private void UpdateEffectObject(Transform tr)
		{
			// An effect that is already shown is left untouched. Otherwise every effect is
			// switched off before this one is shown, so at most one stays active.
			if (!tr.gameObject.activeSelf)
			{
				DisableAllEffects();
				tr.gameObject.SetActive(true);
			}
		}

		private void SetCoin(PlaceInfo placeInfo)
		{
			var currentChar = GlobalGameInfo.currentPlayerCharacterInfo;
			// The coin shows only if the player's id is among the keepers; with no player or null
			// keepers it is hidden.
			if (currentChar != null && placeInfo.keepers != null && placeInfo.keepers.Any(x => x.objectId == currentChar.objectId))
			{
				coiRoot.gameObject.SetActive(true);
			}
			else
			{
				coiRoot.gameObject.SetActive(false);
			}
		}

		private void SetDefaultEffect()
		{
			DisableAllEffects();
			noSetEffect.gameObject.SetActive(true);
		}

		private void DisableAllEffects()
		{
			noSetEffect.gameObject.SetActive(false);
			vampireEffect.gameObject.SetActive(false);
			hunterEffect.gameObject.SetActive(false);
			witchEffect.gameObject.SetActive(false);
			werewolfEffect.gameObject.SetActive(false);
		}

		public bool IsClot()
		{
			var PlaceInfo = GlobalGameInfo.GetPlaceInfoById(objectId);
			if (PlaceInfo != null)
			{
				// Clot means founded but not yet commissioned; with no place info the result is
				// false.
				bool isClot = PlaceInfo.foundationDate != -1 && PlaceInfo.commissioningDate == -1;
				return isClot;
			}
			return false;
		}

		public override void UpdateInfo()
		{
			var PlaceInfo = GlobalGameInfo.GetPlaceInfoById(objectId);
			if (PlaceInfo != null)
			{
				flagToPowerPlace.UpdateFlag(PlaceInfo);
				SetParticleEffect(PlaceInfo);
				SetCoin(PlaceInfo);
				// A young place plays CreateClot. Age 4 is written back into the returned info
				// object, so later calls on that object skip this branch: age 0 gives CreateClot,
				// then on the next update a set foundationDate with commissioningDate -1 gives
				// SetClot.
				if (PlaceInfo.age < 3)
				{
					PlaceInfo.age = 4;
					placeCrateState = PlaceCrateState.SetClot;
					SetAnimation("CreateClot", true);
				}
				else if (PlaceInfo.foundationDate == -1 && PlaceInfo.commissioningDate == -1)
				{
					placeCrateState = PlaceCrateState.IsSet;
					SetAnimation("SetToPowerPlace", true);
				}
				else if (PlaceInfo.foundationDate != -1 && PlaceInfo.commissioningDate == -1)
				{
					placeCrateState = PlaceCrateState.SetClot;
					SetAnimation("SetClot", true);
				}
				else if (PlaceInfo.foundationDate != -1 && PlaceInfo.commissioningDate != -1)
				{
					// UpClotToPowerPlace plays only when this marker last showed the clot stage; a
					// place first seen fully built goes straight to SetToPowerPlace.
					if (placeCrateState == PlaceCrateState.SetClot)
					{
						placeCrateState = PlaceCrateState.IsSet;
						SetAnimation("UpClotToPowerPlace", true);
					}
					else
					{
						placeCrateState = PlaceCrateState.IsSet;
						SetAnimation("SetToPowerPlace", true);
					}
				}
			}
		}

		public override void CustomUpdate()
		{
			// waitTime starts at 0, so the first frame checks at once; after that the check runs
			// about every 0.3 s.
			if (waitTime <= 0)
			{
				if (animationNameSet != null && animatorNormal.GetBool(animationNameSet) != animationValueSet)
				{
					animatorNormal.SetBool(animationNameSet, animationValueSet);
				}
				waitTime = 0.3f;
			}
			waitTime -= Time.deltaTime;
			base.CustomUpdate();
		}

		public void SetAnimation(string animation, bool value)
		{
			animationNameSet = animation;
			animationValueSet = value;
			// The bool is set at once as well as stored for the periodic re-check.
			animatorNormal.SetBool(animation, value);
		}

		public override string GetInfo()
		{
			var placeInfo = GlobalGameInfo.GetPlaceInfoById(objectId);
			if (placeInfo != null)
			{
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				// The power_place label is used only when both dates are set; every other case
				// uses clot_place.
				if (placeInfo.foundationDate != -1 && placeInfo.commissioningDate != -1)
				{
					strBuilder.Append(Localization.Localization.GetCommon("power_place"));
				}
				else
				{
					strBuilder.Append(Localization.Localization.GetCommon("clot_place"));
				}

				if (!string.IsNullOrEmpty(placeInfo.name))
				{
					strBuilder.Append(("\n" + Localization.Localization.GetCommon("name") + " - " + placeInfo.name));
				}
				AddDistanceStrings(strBuilder);
				return strBuilder.ToString();
			}
			return base.GetInfo();
		}

		public override void ResetByPool()
		{
			// Every trigger bool is cleared so a reused marker starts without a leftover
			// animation.
			SetAnimation("CreateClot", false);
			SetAnimation("SetToPowerPlace", false);
			SetAnimation("SetClot", false);
			SetAnimation("UpClotToPowerPlace", false);
			placeCrateState = PlaceCrateState.IsSet;
			// With the name null, CustomUpdate stops re-applying a bool until SetAnimation is
			// called again.
			animationNameSet = null;
			flagToPowerPlace.ResetFlag();
			base.ResetByPool();
		}

		public string GetName()
		{
			// The pool key is the type name, so every power place marker shares one pool.
			return this.typeObject.ToString();
		}
	}
}
