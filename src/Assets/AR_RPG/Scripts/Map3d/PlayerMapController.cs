/*
 * Keeps the latest eased player coordinates, received from the marker's event. It also passes the
 * follow-player toggle on to the camera gesture control.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
	public class PlayerMapController : MonoBehaviour
	{
		public PlayerCharacterMarker playerCharacterMarker;
		public MapCoordinates mapCoordinates;
		public CameraControlGesture cameraControlGesture;
		private bool _isFallowToPlayer = true;

		public bool isFallowToPlayer
		{
			get { return _isFallowToPlayer; }
			set
			{
				_isFallowToPlayer = value;
				OnChangeFallowToPlayer(_isFallowToPlayer);
			}
		}

		public void OnPressButtonChangeFallow()
		{
			isFallowToPlayer = !isFallowToPlayer;
		}

		private void OnChangeFallowToPlayer(bool isFallow)
		{
			cameraControlGesture.OnChangeFallowToPlayer(isFallow);
		}

		private void OnEnable()
		{
            // Paired with the removal in OnDisable, so a disabled controller receives no updates.
            playerCharacterMarker.OnUpdatePalayerCoordinates += OnUpdatePalayerCoordinates;
		}

		private void OnDisable()
		{
            playerCharacterMarker.OnUpdatePalayerCoordinates -= OnUpdatePalayerCoordinates;
		}

		private void OnUpdatePalayerCoordinates(MapCoordinates mapCoordinates)
		{
			this.mapCoordinates = mapCoordinates;
		}

		private void Start()
		{
			// Set through the property so the camera is told at start; the field initializer alone
			// does not notify it.
			isFallowToPlayer = true;
		}
	}
}
