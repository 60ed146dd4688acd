/*
 * Shows a stash on the map; its stashType names the pool it belongs to. Capture is allowed only
 * while GetTimeBlock is 0 or less. GetInfo adds a grey countdown line while the stash is blocked.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class StashMarker : CollisionTransparency, IPoolNameType
	{
		public StashInfo.StashType stashType;

		public override Type typeObject { get { return Type.Stash; } }

		public override bool IsCanCarture
		{
			get
			{
				var timeBlock = GetTimeBlock();
				if (timeBlock > 0)
				{
					return false;
				}
				return true;
			}
		}

		public override float MinDistanceAction
		{
			get { return GlobalValues.stashCleanOutDistanceKm; }
		}

		public override string GetInfo()
		{
			var stashInfo = GlobalGameInfo.GetStashInfoById(objectId);
			if (stashInfo != null)
			{
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				strBuilder.Append(Localization.Localization.GetCommon("cache"));
				if (!string.IsNullOrEmpty(stashInfo.name))
				{
					strBuilder.Append(("\n" + Localization.Localization.GetCommon("name") + " - " + stashInfo.name));
				}
				var timeBlock = GetTimeBlock();
				if (timeBlock > 0)
				{
					// For example, 480 s becomes an 8-minute span for the formatter.
					var timeSpan = TimeSpan.FromSeconds(timeBlock);
					var timeStr = TimeSpanToStringFormater.FormatForZero(timeSpan);
					// The countdown is wrapped in a grey rich-text color tag.
					strBuilder.Append("\n<color=#808080ff>" + Localization.Localization.GetCommon("can_get_cache") + ": \n" + timeStr + " </color>");
				}
				AddDistanceStrings(strBuilder);
				return strBuilder.ToString();
			}
			return base.GetInfo();
		}

		/// <summary>
		/// Returns the seconds still blocked: refreshVia, as stated at stashInfo.now, minus the
		/// time since then. Example: refreshVia 600 with now 120 s ago gives 480. Missing info or a
		/// null refreshVia gives 0; an expired wait gives a negative value.
		/// </summary>
		public double GetTimeBlock()
		{
			var stashInfo = GlobalGameInfo.GetStashInfoById(objectId);
			if (stashInfo != null)
			{
				if (stashInfo.refreshVia != null)
				{
					var dataRefresh = (double)stashInfo.refreshVia;
					var difference = DateTime.Now - stashInfo.now;
					var time = dataRefresh - difference.TotalSeconds;
					return time;
				}
			}
			return 0;
		}


		public string GetName()
		{
			// The stash type name is the pool key.
			return stashType.ToString();
		}
	}
}
