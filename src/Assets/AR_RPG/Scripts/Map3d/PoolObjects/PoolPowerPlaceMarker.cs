/*
 * Builds a single pool from one power place prefab on Awake.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.PoolObjects
{
	public class PoolPowerPlaceMarker : PoolGameObjects<PowerPlaceMarker>
	{
		public PowerPlaceMarker prefPowerPlace;

		private void Awake()
		{
			InitPool(prefPowerPlace);
		}
	}
}
