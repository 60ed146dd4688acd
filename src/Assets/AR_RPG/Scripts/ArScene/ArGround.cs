/*
 * Scrolls the virtual ground's textures to follow the player's GPS movement. While IsShow is set,
 * each FixedUpdate reads the GPS location and eases currentPosition toward it. The latitude and
 * longitude change of each step is scaled by speedOffset into texture offsets, which are applied
 * to every named texture on every ground mesh. Setting IsShow toggles the ground root and the
 * skybox, and showing also snaps the position and zeroes the offsets.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class ArGround : MonoBehaviour
    {
        [Header("OffsetTexture")]
        public float currentOffsetX;
        public float currentOffsetY;

        /// <summary>
        /// Converts a change in degrees into texture offset units: 0.00001 degrees times 100000
        /// gives an offset of 1.
        /// </summary>
        public float speedOffset = 100000; //1 meter
        /// <summary>
        /// CutMax resets an offset to 0 once it passes plus or minus this value, so the float never
        /// grows large.
        /// </summary>
        public float maxOffsetCut = 500; // For clean converting to float max number 

        public float speedLerp = 2;

        public DayNightSwitcher dayNightSwitcher;

        public Transform rootGround;        

        public MeshRenderer[] groundMeshs;

        public string[] textureNames;

        MapCoordinates playerGpsPosition;
        MapCoordinates currentPosition;

        private bool _IsShow;
        public bool IsShow
        {
            get
            {
                return _IsShow;
            }
            set
            {
                // The backing field is set before ShowGround or HideGround runs because both read
                // IsShow to activate the root. Assigning the same value again still re-runs them.
                _IsShow = value;
                if(_IsShow)
                {
                    ShowGround();
                }
                else
                {
                    HideGround();
                }
            }
        }

        public void ShowGroundForce()
        {
            // Re-runs the show steps without changing IsShow; the root's active state still
            // follows the current IsShow.
            ShowGround();
        }

        private void ShowGround()
        {
            dayNightSwitcher.ShowSkyboxByTime();
            rootGround.gameObject.SetActive(IsShow);
            AccessController<PositionGPSController>.instance.GetLocation(ref playerGpsPosition);
            // Snapping currentPosition to the fresh GPS point keeps the first FixedUpdate from
            // scrolling across the whole gap.
            currentPosition = playerGpsPosition;

            currentOffsetX = 0;
            currentOffsetY = 0;
        }

        private void HideGround()
        {
            rootGround.gameObject.SetActive(IsShow);
            dayNightSwitcher.ReturnDefaultSkybox();
        }

        public void LerpMoveGroundPosition()
        {
            // A gap over 0.5 km is snapped across without scrolling the texture.
            if (MapUtils.DistanceBetweenPointsKm(playerGpsPosition, currentPosition) > 0.5)
            {
                Debug.Log("Reset");
                currentPosition = playerGpsPosition;
            }
            // In FixedUpdate, Time.deltaTime is the fixed step, so with 0.02 s and speedLerp 2
            // each step covers 4% of the remaining gap.
            var newPosition = MapCoordinates.Lerp(currentPosition, playerGpsPosition, Time.deltaTime * speedLerp);
            UpdateTextureOffset(currentPosition, newPosition);
            currentPosition = newPosition;
        }

        private void UpdateTextureOffset(MapCoordinates oldPostion, MapCoordinates newPosition)
        {
            double ddx = oldPostion.latitude - newPosition.latitude;
            double ddy = oldPostion.longitude - newPosition.longitude;
            // Latitude drives X with its sign flipped and longitude drives Y. Moving 0.00001
            // degrees north, for example, changes X by -1.
            currentOffsetX += (float)ddx * -speedOffset;
            currentOffsetY += (float)ddy * speedOffset;

            CutMax(ref currentOffsetX);
            CutMax(ref currentOffsetY);

            // Reading mesh.material per mesh writes the offset to that renderer's own material
            // instance.
            foreach (var mesh in groundMeshs)
            {
                foreach (var textureName in textureNames)
                {
                    mesh.material.SetTextureOffset(textureName, new Vector2(currentOffsetX, currentOffsetY));
                }
            }
        }

        private void CutMax(ref float cutFloat)
        {
            // Crossing the limit resets the offset to zero instead of wrapping it, so the texture
            // jumps at that moment.
            if (cutFloat > maxOffsetCut)
            {
                cutFloat = 0;
            }
            else if (cutFloat < -maxOffsetCut)
            {
                cutFloat = 0;
            }
        }

        void FixedUpdate()
        {
            if(this.IsShow)
            {
                AccessController<PositionGPSController>.instance.GetLocation(ref playerGpsPosition);
                LerpMoveGroundPosition();
            }
        }

        public void Update()
        {
        }
    }
}
