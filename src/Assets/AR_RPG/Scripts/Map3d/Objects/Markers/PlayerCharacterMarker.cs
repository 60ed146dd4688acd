/*
 * Drives the local player's own marker. On awake it subscribes to the API update events and builds
 * its model from the current player info: a model is taken from the pool by fraction and sex and
 * placed under rootModel, replacing the old one. Each frame it reads GPS into lerpMoveTo, snaps
 * when the gap exceeds 0.5 km and otherwise eases, updates the 3D map, and raises
 * OnUpdatePalayerCoordinates. A level-up while inactive is deferred through
 * GlobalGameInfo.isPlayAnimationLevelUp and played one second after enable.
 * CalcMapCoordinatesPowerPoint turns a scene point into latitude and longitude around the GPS fix.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class PlayerCharacterMarker : CharacterMarker
	{
		public Transform rootModel;
		public PoolModels poolModels;
		public Transform pointCreatePowerPoint;

		/// <summary>
		/// Raised every frame with the eased mapPosition; PlayerMapController listens to it.
		/// </summary>
		public event Action<MapCoordinates> OnUpdatePalayerCoordinates;

		/// <summary>
		/// GPS target, refreshed by UpdateGPSCoordinates before each use.
		/// </summary>
		private MapCoordinates lerpMoveTo;

		public override bool visible
		{
			get { return _visable; }

			set
			{
				_visable = value;
				// Hiding deactivates only rootModel, not this marker's own GameObject.
				rootModel.gameObject.SetActive(visible);
			}
		}

		protected override void AfterAwake()
		{
			// The handlers are static event subscriptions, removed in OnDestroy so a destroyed
			// marker is not called.
			UpdateObjectsFromApi.OnUpdateCharInfo += OnUpdateCharInfo;
			UpdateObjectsFromApi.OnUpdateStat += OnUpdateStat;
			UpdateFromPlayerCharacterInfo();
			base.AfterAwake();
		}

		public override void ToggleSwitchAir(bool isAr)
		{
			if (isAr)
			{
				model.DisableRadiusAttackEffect();
			}
			else
			{
				model.EnableRadiusAttackEffect();
			}

			// GPS is re-read before repositioning, so the mode switch places the marker at the
			// current fix rather than the last frame's target.
			UpdateGPSCoordinates();
			SetPosition(lerpMoveTo.latitude, lerpMoveTo.longitude);
			base.ToggleSwitchAir(isAr);
		}

		public void SetIdObjectArrowDirection(long objectId)
		{
			// The tracked id goes to GlobalGameInfo.trackedObjectId, not to a field of this
			// marker.
			GlobalGameInfo.trackedObjectId = objectId;
		}

		private void OnDestroy()
		{
			UpdateObjectsFromApi.OnUpdateCharInfo -= OnUpdateCharInfo;
			UpdateObjectsFromApi.OnUpdateStat -= OnUpdateStat;
		}

		private void OnUpdateStat(CharInfo charInfo, EventUpdateStat.EventReply eventReply)
		{
			// Only the current player's character counts; OnUpdateInfo also calls this directly
			// with a null eventReply.
			if (charInfo != null && charInfo.objectId == GlobalGameInfo.currentPlayerCharacterInfo.objectId)
			{
				if (IsLevelUp(charInfo))
				{
					if (gameObject.activeInHierarchy)
					{
						model.PlayLevelUp();
						Sound.PlayLevelUp(0.7f);
					}
					else
					{
						levelOld = -1;
						// OnEnable sees this flag and plays the effect after a delay.
						GlobalGameInfo.isPlayAnimationLevelUp = true;
					}
				}
			}
		}

		private void OnUpdateCharInfo(long id, CharInfo charInfo)
		{
			// The arguments are ignored; the current player info is re-read instead.
			UpdateFromPlayerCharacterInfo();
		}

		private void UpdateFromPlayerCharacterInfo()
		{
			if (GlobalGameInfo.currentPlayerCharacterInfo != null)
			{
				OnUpdateInfo(GlobalGameInfo.currentPlayerCharacterInfo.objectId, GlobalGameInfo.currentPlayerCharacterInfo);
			}
		}

		private void OnUpdateInfo(long id, CharInfo charInfo)
		{
			// Info not flagged as the player's own is ignored.
			if (charInfo.my)
			{
				objectId = id;
				Debug.Log("OnUpdateCharInfo");
				var sex = charInfo.stats.GetEnum<GameEnums.Sex>("sex");
				var fraction = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");
				var pooledModel = poolModels.GetObjectFractionAndSex(fraction, sex);
				pooledModel.EnableRadiusAttackEffect();
				if (model != null)
				{
					// The previous model is destroyed at once, so only the new model remains under
					// rootModel.
					DestroyImmediate(model.gameObject);
				}
				if (pooledModel != null && pooledModel.marker)
				{
					// The marker object carried by the pooled model is destroyed, so this marker
					// alone drives the model.
					DestroyImmediate(pooledModel.marker);
				}
				model = pooledModel;
				model.transform.SetParent(rootModel);
				// Local transform is reset, so the model sits at rootModel's origin at unit scale
				// however the pool left it.
				model.transform.localPosition = Vector3.zero;
				model.transform.localScale = new Vector3(1, 1, 1);
				model.transform.localRotation = Quaternion.identity;

				// The level-up check runs before SetCharInfo applies the new info.
				OnUpdateStat(charInfo, null);
				SetCharInfo(id, charInfo);

				if (model.infoStatusCharacter != null)
				{
					// The player's own status panel stays hidden.
					model.infoStatusCharacter.Hide();
				}
			}
		}

		private void OnEnable()
		{
			if (GlobalGameInfo.isPlayAnimationLevelUp)
			{
				// The flag is cleared before the coroutine starts, so a later enable does not
				// replay the effect.
				GlobalGameInfo.isPlayAnimationLevelUp = false;
				StartCoroutine(DelayPlayEffect());
			}
		}

		IEnumerator DelayPlayEffect()
		{
			yield return new WaitForSeconds(1f);
			model.PlayLevelUp();
			Sound.PlayLevelUp(1f);
		}

		private void UpdateGPSCoordinates()
		{
			// GetLocation writes the fix into lerpMoveTo through the ref argument.
			AccessController<PositionGPSController>.instance.GetLocation(ref lerpMoveTo);
		}

		private void UpdatePlayerMarkerCoordinates()
		{
			UpdateAngleModel(lerpMoveTo);
			// Snap rule: a jump of, say, 0.8 km sets mapPosition straight to the target instead of
			// easing across it.
			if (MapUtils.DistanceBetweenPointsKm(lerpMoveTo, mapPosition) > 0.5d)
			{
				Debug.Log("Set force");
				mapPosition = lerpMoveTo;
				SetPosition(lerpMoveTo.latitude, lerpMoveTo.longitude);
			}
			// Eased step of Time.deltaTime * 2 toward the GPS fix, about 3% of the gap per frame
			// at 60 fps.
			var p = MapCoordinates.Lerp(mapPosition, lerpMoveTo, Time.deltaTime * 2f);
			SetPosition(p);

			UpdatePositionTo3dMap();

			if (OnUpdatePalayerCoordinates != null)
			{
				OnUpdatePalayerCoordinates(mapPosition);
			}
		}

		public override void CustomUpdate()
		{
			// Nothing moves until OnUpdateInfo has assigned a model.
			if (model != null)
			{
				UpdateGPSCoordinates();
				UpdateAngleLerp();
				UpdatePlayerMarkerCoordinates();
				// The arrow is updated with the eased position, not the raw GPS fix.
				if (model.arrowToDirectionObject != null) { model.arrowToDirectionObject.CustomUpdate(mapPosition); }
			}
			base.CustomUpdate();
		}

		public ServerTypes.GeoPosition CalcMapCoordinatesPowerPoint(bool setOffset = true)
		{
			var pointPosition = pointCreatePowerPoint.position;
			// Scene units become degrees by dividing by 100000 and by 0.12, and x is negated into
			// latitude: x = -12 gives 12 / 100000 / 0.12 = 0.001 degrees.
			var latOffset = -pointPosition.x / 100000f / 0.12f;
			var lonOffset = pointPosition.z / 100000f / 0.12f;

			if (!setOffset)
			{
				// With setOffset false the result is the raw GPS fix.
				latOffset = 0;
				lonOffset = 0;
			}

			MapCoordinates gpsPosition = new MapCoordinates();
			AccessController<PositionGPSController>.instance.GetLocation(ref gpsPosition);
			// Scene x holds the latitude offset and z the longitude offset, as in the AR placement.
			double lat = latOffset + gpsPosition.latitude;
			double lon = lonOffset + gpsPosition.longitude;
			var geoPosition = new ServerTypes.GeoPosition
			{
				lat = lat,
				lon = lon
			};
			return geoPosition;
		}
	}
}
