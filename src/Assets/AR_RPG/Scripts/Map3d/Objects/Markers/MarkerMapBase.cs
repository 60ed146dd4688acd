/*
 * Base for any object placed on the 3D map or in AR by latitude and longitude. SetPosition stores
 * the coordinates and, by default, converts them to a local position. On the map this goes through
 * tile coordinates at the current zoom; in AR it uses scaled degree offsets from a centre point.
 * CheckIsView hides the marker when it falls outside the map's corner bounds. The visible setter
 * keeps the game object's active state in step with that flag unless debug disabling has frozen
 * it.
 */
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.NewMap;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class MarkerMapBase : MonoBehaviour
    {
        /// <summary>
        /// Null until a mode is first set; the map positioning path treats null as map mode.
        /// </summary>
        protected bool? isArMode;
        public long objectId;
        public TextMesh textDebug;

        protected MapCoordinates mapPosition;
        protected bool _visable;

        public virtual bool visible
        {
            get { return _visable; }
            // Also rewrites when the game object's active state differs from the cached flag, so
            // outside SetActive calls get corrected. Once forceDisableDebug is set, assignments
            // are ignored.
            set
            {
                if (forceDisableDebug)
                {
                    return;
                }
                
                if (value != _visable || gameObject.activeSelf != value)
                {
                    _visable = value;
                    gameObject.SetActive(_visable);
                }
            }
        }
        
        public bool forceDisableDebug;

        /// <summary>
        /// Hides the object and freezes visible, so later view checks cannot show it again.
        /// </summary>
        public void ForceDisableDebug()
        {
            forceDisableDebug = true;
            gameObject.SetActive(false);
        }
        
        protected  static MapComponent map
        {
            get { return MapComponent.instance; }
        }

        public MapCoordinates GetPosition()
        {
            return mapPosition;
        }

        public virtual void SetPosition(MapCoordinates coord, bool update = true)
        {
            mapPosition = coord;

            if (update)
            {
                UpdatePositionTo3dMap();
            }
        }

        public virtual void SetPosition(double latitude, double longitude, bool update = true)
        {
            mapPosition.latitude = latitude;
            mapPosition.longitude = longitude;

            if (update)
            {
                UpdatePositionTo3dMap();
            }
        }

        protected virtual void AfterAwake()
        {
        }

        private void Awake()
        {
            AfterAwake();

            if (textDebug != null)
            {
                textDebug.gameObject.SetActive(false);
            }
        }

        public double GetAngle(MapCoordinates point)
        {
            return MapUtils.Angle2D(point.longitude, point.latitude, mapPosition.longitude, mapPosition.latitude);
        }

        public virtual void UpdatePositionTo3dMap()
        {
            if (map != null)
            {
                double tlx, tly, brx, bry;

                map.GetCorners(out tlx, out tly, out brx, out bry);

                UpdatePositionTo3dMap(tlx, tly, brx, bry, map.zoom);
            }
        }

        public void UpdateScaleModel(float scale)
        {
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
        
        public virtual void UpdatePositionToAr(MapCoordinates centerPosition, float offset = 1f)
        {
            UpdatePositionToToAr(centerPosition, offset);
        }

        /// <summary>
        /// Degree offsets from the centre are multiplied by 100000 and by offset. Latitude goes to
        /// x with its sign flipped, and longitude goes to z. For example, 0.0001 degrees further
        /// north with offset 1 gives x = -10.
        /// </summary>
        protected virtual void UpdatePositionToToAr(MapCoordinates centerPosition, float offset = 1f)
        {
            CheckIsView();

            var dLatitude = mapPosition.latitude - centerPosition.latitude;
            var dLongitude = mapPosition.longitude - centerPosition.longitude;

            dLatitude = -dLatitude * 100000 * offset;
            dLongitude = dLongitude * 100000 * offset;

            const float height = 0;
            var positionOld = this.transform.localPosition;
            var position = new Vector3((float)dLatitude, height, (float)dLongitude);

            if(positionOld != position)
            {
                this.transform.localPosition = position;
            }
        }

        /// <summary>
        /// Does nothing in AR mode or when the bounds check hides the marker. The position is
        /// measured in tiles at map.zoom from the map's start tile; each tile spans 2.56 units, and
        /// 1.28 is half of that. For example, tileX one less than startMapTileX gives x = 1 and a
        /// local x of 2.56 + 1.28 = 3.84.
        /// </summary>
        protected virtual void UpdatePositionTo3dMap(double tlx, double tly, double brx, double bry, int zoom)
        {
            if (isArMode.HasValue && isArMode.Value)
            {
                return;
            }

            CheckIsView();

            if (!visible)
            {
                return;
            }

            double tileX, tileY;

            MapMath.CoordinatesToTile(mapPosition.longitude, mapPosition.latitude, map.zoom, out tileX, out tileY);

            var x = (float) (map.startMapTileX - tileX);
            var y = (float) (map.startMapTileY - tileY);

            var dx = 1.28f ;
            var dy =  1.28f;
            transform.localPosition = new Vector3((x * 2.56f) + dx, 0, (-y * 2.56f) - dy);
        }

        /// <summary>
        /// Needs map to exist, since it is used without a null check. Latitude must lie between the
        /// bottom and top corners. When tlx &lt; brx, longitude must lie between them. Otherwise
        /// the view crosses the 180 degree line, and only longitudes strictly between brx and tlx
        /// are hidden; for example, with tlx 170 and brx -170, longitude 175 is shown and 0 is
        /// hidden.
        /// </summary>
        public virtual void CheckIsView()
        {
            double tlx, tly, brx, bry;

            map.GetCorners(out tlx, out tly, out brx, out bry);

            if (mapPosition.latitude > tly || mapPosition.latitude < bry)
            {
                visible = false;
                return;
            }

            if ((tlx < brx))
            {
                if ((mapPosition.longitude < tlx) || (mapPosition.longitude > brx))
                {
                    visible = false;
                }
                else
                {
                    visible = true;
                }
            }
            else
            {
                if ((mapPosition.longitude < tlx) && (mapPosition.longitude > brx))
                {
                    visible = false;
                }
                else
                {
                    visible = true;
                }
            }
        }

        public override string ToString()
        {
            return base.name + " - " + objectId;
        }

        /// <summary>
        /// Empty per-frame hook that subclasses override.
        /// </summary>
        public virtual void CustomUpdate()
        {
        }
    }
}
