/*
 * Shows another player's character on the map. Each coordinate from SetPosition is stored as a
 * target, and the marker eases toward it every frame; it jumps straight there only when the target
 * is more than 1 km from the eased position. UpdateInfo reads the character by objectId from
 * GlobalGameInfo, applies it, plays the level-up effect if the marker is active, and fills the
 * status panel. GetInfo builds the name, group and level text plus distance lines.
 */
using System.Text;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.Objects.Stash;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class OtherPlayerMarker : CharacterMarker
	{
		/// <summary>
		/// Latest target coordinate: SetPosition writes it and CustomUpdate eases toward it each
		/// frame.
		/// </summary>
		private MapCoordinates lerpMoveTo;

		public override Type typeObject { get { return Type.OtherPlayer; } }

		public override bool IsCanAttack { get { return true; } }

		public override float MinDistanceAction
		{
			get { return GlobalValues.attackDistanceKm; }
		}

		public override void ToggleSwitchAir(bool isAr)
		{
			// The status panel is shown only outside AR mode (isAr false).
			if (model.infoStatusCharacter != null) { model.infoStatusCharacter.Show(!isAr); }
			base.ToggleSwitchAir(isAr);
		}

		public override void SetPosition(MapCoordinates coord, bool update = true)
		{
			lerpMoveTo = coord;
			// One easing step runs first, so the distance check below measures from the already
			// eased position.
			LerpPostition();
			if (MapUtils.DistanceBetweenPointsKm(coord, mapPosition) > 1)
			{
				base.SetPosition(coord, update);
			}
		}

		private void LerpPostition()
		{
			// Moves a fraction Time.deltaTime * 2 of the way to the target; at 60 fps that is
			// about 0.033 of the remaining gap per frame.
			var p = MapCoordinates.Lerp(mapPosition, lerpMoveTo, Time.deltaTime * 2f);
			base.SetPosition(p);
		}

		public override void UpdateInfo()
		{
			CharInfo charInfo = GlobalGameInfo.GetCharInfoById(objectId);
			if (charInfo != null)
			{
				SetCharInfo(charInfo.objectId, charInfo);
				if (IsLevelUp(charInfo))
				{
					if (gameObject.activeInHierarchy)
					{
						model.PlayLevelUp();
						Sound.PlayLevelUp(0.7f);
					}
					else
					{
						// On an inactive object the effect is not played; levelOld is set to -1
						// instead.
						levelOld = -1;
					}
				}

				if (model.infoStatusCharacter != null)
				{
					model.infoStatusCharacter.SetInfo(charInfo);
				}
			}

		}

		public override void CustomUpdate()
		{
			// Rotation is turned toward the target before the position step.
			UpdateAngleModel(lerpMoveTo);
			UpdateAngleLerp();
			LerpPostition();
			base.CustomUpdate();
		}

		public override string GetInfo()
		{
			CharInfo charInfo = GlobalGameInfo.GetCharInfoById(objectId);
			if (charInfo != null)
			{
				var stats = charInfo.stats;
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.AppendLine(Localization.Localization.GetCommon("name") + " - " + stats.GetString("name"));
				var groupName = stats.GetString("group_name");
				if (!string.IsNullOrEmpty(groupName))
				{
					// The group line is added only when group_name is non-empty.
					strBuilder.AppendLine(Localization.Localization.GetCommon("group") + " - " + stats.GetString("group_name"));
				}

				// Level has no trailing newline; AddDistanceStrings appends after it.
				strBuilder.Append(Localization.Localization.GetCommon("level") + " - " + stats.GetInt("level"));
				AddDistanceStrings(strBuilder);
				return strBuilder.ToString();
			}
			return base.GetInfo();
		}
	}
}
