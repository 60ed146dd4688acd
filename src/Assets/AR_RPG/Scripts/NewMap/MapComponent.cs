using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    /// <summary>
    /// The tiled 3D map: lays a square of tiles around a centre tile and has the downloader fill
    /// them. The start tile's middle is the local origin and every tile lies 2.56 units further on,
    /// x growing to the west and z to the south, which is how the markers place themselves.
    /// </summary>
    public class MapComponent : MonoBehaviour
    {
        public static MapComponent instance;

        public TilesPool tilesPool;
        public MapTilesDownloader mapTilesDownloader;
        public Transform rootTiles;

        public int zoom = 17;

        /// <summary>
        /// Tiles laid on each side of the centre tile; 2 gives a square of 5 by 5.
        /// </summary>
        public int countTilesAround = 2;

        /// <summary>
        /// The tile whose middle is the local origin; markers measure their place against it.
        /// </summary>
        public int startMapTileX;
        public int startMapTileY;

        /// <summary>
        /// The tile the laid square is centred on; -1 means nothing is laid, so the next
        /// UpdateTilesPosition lays the square whatever the position.
        /// </summary>
        public int centerMapTileX = -1;
        public int centerMapTileY = -1;

        private const float tileSize = 2.56f;

        private readonly List<TileNew> tiles = new List<TileNew>();

        private void Awake()
        {
            instance = this;
            tilesPool.InitPool();
        }

        /// <summary>
        /// Centres the map on the point. Returns true when the centre tile changed and the tiles
        /// were laid again around it (the origin then is the new centre tile), false when the point
        /// is still in the centre tile and nothing moved.
        /// </summary>
        public bool UpdateTilesPosition(double latitude, double longitude)
        {
            double x, y;
            MapMath.CoordinatesToTile(longitude, latitude, zoom, out x, out y);

            var tileX = (int) System.Math.Floor(x);
            var tileY = (int) System.Math.Floor(y);

            if (tileX == centerMapTileX && tileY == centerMapTileY)
            {
                return false;
            }

            centerMapTileX = tileX;
            centerMapTileY = tileY;
            startMapTileX = tileX;
            startMapTileY = tileY;

            LayTiles();
            return true;
        }

        /// <summary>
        /// Longitude and latitude of the laid square's edges: top left (west, north) and bottom
        /// right (east, south). Longitudes are kept within ±180, so a square over the 180th
        /// meridian has tlx above brx.
        /// </summary>
        public void GetCorners(out double tlx, out double tly, out double brx, out double bry)
        {
            MapMath.TileToLatLong(startMapTileX - countTilesAround, startMapTileY - countTilesAround, zoom, out tlx, out tly);
            MapMath.TileToLatLong(startMapTileX + countTilesAround + 1, startMapTileY + countTilesAround + 1, zoom, out brx, out bry);

            tlx = NormalizeLongitude(tlx);
            brx = NormalizeLongitude(brx);
        }

        /// <summary>
        /// Gives every tile back to the pool and drops its pending download; with isSetDefaultColor
        /// the tiles also lose their images.
        /// </summary>
        public void ClearTiles(bool isSetDefaultColor)
        {
            foreach (var tile in tiles)
            {
                ReturnTile(tile, isSetDefaultColor);
            }

            tiles.Clear();
        }

        /// <summary>
        /// Starts the download of every laid tile again, dropping the task it may still have in the
        /// queue.
        /// </summary>
        public void ReloadAllTasks()
        {
            foreach (var tile in tiles)
            {
                mapTilesDownloader.RemoveLoadTile(tile);
                tile.StartLoadTile(mapTilesDownloader);
            }
        }

        /// <summary>
        /// Tiles already showing a place of the new square stay and only move; the others go back
        /// to the pool, and the missing places get tiles from it and start loading.
        /// </summary>
        private void LayTiles()
        {
            var countTilesInWorld = 1 << zoom;
            var oldTiles = new Dictionary<string, TileNew>();

            foreach (var tile in tiles)
            {
                oldTiles[tile.GetHashtring()] = tile;
            }

            tiles.Clear();

            for (int dy = -countTilesAround; dy <= countTilesAround; dy++)
            {
                var y = centerMapTileY + dy;

                // There are no tiles beyond the poles.
                if (y < 0 || y >= countTilesInWorld)
                {
                    continue;
                }

                for (int dx = -countTilesAround; dx <= countTilesAround; dx++)
                {
                    // Over the 180th meridian the tile index wraps round to the other side.
                    var x = ((centerMapTileX + dx) % countTilesInWorld + countTilesInWorld) % countTilesInWorld;

                    TileNew tile;
                    var hash = TileNew.CreateHashString(x, y, zoom);

                    if (oldTiles.TryGetValue(hash, out tile))
                    {
                        oldTiles.Remove(hash);
                    }
                    else
                    {
                        tile = tilesPool.GetObject();
                        tile.transform.SetParent(rootTiles, false);
                        tile.mapX = x;
                        tile.mapY = y;
                        tile.zoom = zoom;
                        tile.StartLoadTile(mapTilesDownloader);
                    }

                    tile.transform.localPosition = new Vector3(-dx * tileSize, 0, dy * tileSize);
                    tiles.Add(tile);
                }
            }

            foreach (var tile in oldTiles.Values)
            {
                ReturnTile(tile, true);
            }
        }

        private void ReturnTile(TileNew tile, bool isSetDefaultColor)
        {
            mapTilesDownloader.RemoveLoadTile(tile);

            if (isSetDefaultColor)
            {
                tile.SetDefaultColor();
            }

            tilesPool.ReturnObject(tile);
        }

        private static double NormalizeLongitude(double longitude)
        {
            if (longitude < -180)
            {
                return longitude + 360;
            }

            if (longitude >= 180)
            {
                return longitude - 360;
            }

            return longitude;
        }
    }
}
