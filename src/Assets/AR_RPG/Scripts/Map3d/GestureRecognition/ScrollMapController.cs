using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
	/// <summary>
	/// While isEnable is set, a one-touch drag moves cameraRoot across the ground and then reloads
	/// tiles around the new centre.
	/// </summary>
	public class ScrollMapController : RecognizerBase {
		public Transform cameraRoot;
		public Camera cameraMap;
		public MapComponent map;
		public LayerMask rayTileMask;
		public bool isStartPress = false;
		public Vector2 currentPoint;
		public bool isEnable;
		
		/// <summary>
		/// Turns the root's offset into tile coordinates. With position.x of -5.12, deltaX is 2 +
		/// 0.64 = 2.64, which is added to startMapTileX.
		/// </summary>
		void UpdateTilesPosition()
		{
			var position = cameraRoot.transform.position;
			float screenWorldHeight = 1.28f;
			float screenWorldWidth = 1.28f;
        
			var deltaX = -position.x / 2.56f + (screenWorldHeight) / 2;
			var deltaY = -position.z / 2.56f - (screenWorldWidth) / 2;;

			var tileCenterX = map.startMapTileX + deltaX;
			var tileCenterY = map.startMapTileY - deltaY;
			
			double currentLatitude;
			double currentLongitude;
			// The outputs are passed longitude first, then latitude.
			MapMath.TileToLatLong(tileCenterX, tileCenterY, map.zoom, out currentLongitude,out currentLatitude);
			
			// When the map returns true, the root goes back to the origin, so later offsets count
			// from zero again.
			if (map.UpdateTilesPosition(currentLatitude, currentLongitude))
			{
				cameraRoot.transform.position = Vector3.zero;
			}
		}
		
		/// <summary>
		/// Ground point under the pointer as x/z, from a raycast against rayTileMask up to 100000
		/// units. A miss gives currentPoint, so the root does not move.
		/// </summary>
		private Vector2 GetPoint()
		{
			Vector3 mousePos = Input.mousePosition;

			//Создаем луч над поставленным объектом с помощью луча из камеры
			//новый вектор для высоты
			var lift = 100000;
			Ray cast = cameraMap.ScreenPointToRay(new Vector3(mousePos.x,mousePos.y,lift));

			RaycastHit hit;
			
			
			//проверка луча является столкновение с кем-то, с помощью компонента
			//луч, пунктик на которое происходит движение, максимальное расстояние
			//маска слоя для действия луча
			if (Physics.Raycast(cast, out hit, lift,rayTileMask)) {
				return new Vector2(hit.point.x, hit.point.z);
			}

			return currentPoint;
		}

		protected override void OnUpdateAfter()
		{
			// Any touch count other than one ends the press, so the next touch grabs a fresh
			// point.
			if (isEnable)
			{
				if (GetTouchCount() == 1)
				{
					if (!isStartPress)
					{
						isStartPress = true;
						currentPoint = GetPoint();
					}
					else
					{
						// currentPoint stays fixed for the whole press. Each frame the root shifts
						// by the gap between it and the point now under the pointer.
						Vector2 point = GetPoint();
						var delta = currentPoint - point;
						cameraRoot.transform.position += new Vector3(delta.x,0,delta.y);
						
						UpdateTilesPosition();
					}
				}
				else
				{
					isStartPress = false;
				}
			}
		}
	}
}
