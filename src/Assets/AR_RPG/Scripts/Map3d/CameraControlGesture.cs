using Assets.AR_RPG.Scripts.Map3d.GestureRecognition;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
    /// <summary>
    /// Gestures of the map camera: a pinch zooms between 0 and maxValue, a tap presses the marker
    /// under it, and one finger drags the map unless the camera follows the player. While it
    /// follows, the map is centred on the player and the camera root kept over the player's
    /// marker.
    /// </summary>
    public class CameraControlGesture : MonoBehaviour
    {
        public GestureRecognitionController gestureRecognitionController;
        public ScrollMapController scrollMapController;
        public MapMarkers mapMarkers;
        public PlayerCharacterMarker playerCharacterMarker;
        public Transform cameraRoot;
        public AnimationToTimeMassive zoomAnimation;

        public float zoomValue = 0.5f;

        /// <summary>
        /// The largest zoom a pinch reaches; the way into AR zooms on from here.
        /// </summary>
        public float maxValue = 1f;

        private bool isFallowToPlayer;

        /// <summary>
        /// False until the player's marker reports its first position, so the map is not centred
        /// on a position the player never had.
        /// </summary>
        private bool isPlayerPosition;
        private MapCoordinates playerPosition;

        public void OnChangeFallowToPlayer(bool isFallow)
        {
            isFallowToPlayer = isFallow;
            // Dragging would fight the following, so it only works while the camera is free.
            scrollMapController.isEnable = !isFallow;
        }

        private void Awake()
        {
            zoomValue = Mathf.Clamp(zoomValue, 0f, maxValue);
            zoomAnimation.ChangeValue(zoomValue);

            var pinchRecognizer = new PinchRecognizer();
            pinchRecognizer.OnPinchFloat = (f) =>
            {
                // Same rate as CameraGesture: a mouse wheel step of 0.1 (20 after the recognizer)
                // moves the zoom by 0.08.
                zoomValue = Mathf.Clamp(zoomValue + f * 0.004f, 0f, maxValue);
                zoomAnimation.ChangeValue(zoomValue);
            };
            gestureRecognitionController.AddRecognizer(pinchRecognizer);

            var oneTouchRecognizer = new OneTouchRecognizer();
            oneTouchRecognizer.OnTouch = OnTouch;
            gestureRecognitionController.AddRecognizer(oneTouchRecognizer);
        }

        private void OnEnable()
        {
            playerCharacterMarker.OnUpdatePalayerCoordinates += OnUpdatePalayerCoordinates;
        }

        private void OnDisable()
        {
            playerCharacterMarker.OnUpdatePalayerCoordinates -= OnUpdatePalayerCoordinates;
        }

        private void OnUpdatePalayerCoordinates(MapCoordinates mapCoordinates)
        {
            playerPosition = mapCoordinates;
            isPlayerPosition = true;
        }

        private void OnTouch(Vector2 screenPosition)
        {
            var marker = mapMarkers.GetMarkerFromScreen(screenPosition);

            if (marker != null)
            {
                marker.OnPressMarkerEvent();
            }
        }

        /// <summary>
        /// Runs after the markers' Update, so the camera takes the player's place of this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (!isFallowToPlayer || !isPlayerPosition || MapComponent.instance == null)
            {
                return;
            }

            // New tiles move the origin, so the player's marker is placed again before the camera
            // takes its position.
            if (MapComponent.instance.UpdateTilesPosition(playerPosition.latitude, playerPosition.longitude))
            {
                playerCharacterMarker.UpdatePositionTo3dMap();
            }

            var position = playerCharacterMarker.transform.position;
            cameraRoot.position = new Vector3(position.x, cameraRoot.position.y, position.z);
        }
    }
}
