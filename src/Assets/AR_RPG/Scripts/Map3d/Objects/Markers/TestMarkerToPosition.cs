/*
 * Places this transform at a fixed latitude and longitude. Update does it each frame in AR space
 * around the GPS fix, using the inverse of the scale in CalcMapCoordinatesPowerPoint. Update3dMap
 * places it on the tile map instead.
 */
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class TestMarkerToPosition : MonoBehaviour
	{
		public double longitude;
		public double latitude;

		public MapComponent map;

		private void Update()
		{
			UpdateToAr();
		}

		public void UpdateToAr()
		{
			MapCoordinates gpsPosition;
			gpsPosition = new MapCoordinates();
			AccessController<PositionGPSController>.instance.GetLocation(ref gpsPosition);
			var localLat = (latitude - gpsPosition.latitude);
			var localLon = (longitude - gpsPosition.longitude);
			// Degrees become scene units by multiplying by 100000 and by 0.12, with latitude
			// negated into x: 0.001 degrees north gives x = -12.
			localLat = -localLat * 100000 * 0.12f;
			localLon = localLon * 100000 * 0.12f;
			Vector3 pos = transform.localPosition;
			float y = 0;
			Vector3 posTo = new Vector3((float)localLat, y, (float)localLon);
			// The position is written only when it changed.
			if (pos != posTo)
			{
				transform.localPosition = posTo;
			}
		}

		public void Update3dMap()
		{
			double xi;
			double yi;
			MapMath.CoordinatesToTile(longitude, latitude, map.zoom, out xi, out yi);
			var deltaX = (float)(map.startMapTileX - xi);
			var deltaZ = (float)(map.startMapTileY - yi);
			var planOffset = new Vector3(1.28f, 0, 1.28f);
			// One tile is 2.56 units and the offset is half a tile: a target one tile before
			// startMapTileX gives deltaX 1, so x = 2.56 + 1.28 = 3.84.
			transform.localPosition = new Vector3((deltaX * 2.56f) + planOffset.x, 0, -deltaZ * 2.56f - planOffset.z);
		}
	}
}
