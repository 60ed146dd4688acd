using System;

namespace Assets.AR_RPG.Scripts.NewMap
{
    /// <summary>
    /// Web Mercator tile maths (the slippy-map tiles the downloader fetches). Tile coordinates are
    /// fractional: the integer part is the tile index, the rest the place inside that tile.
    /// </summary>
    public static class MapMath
    {
        /// <summary>
        /// Longitude and latitude in degrees to tile coordinates at the zoom; x grows to the east,
        /// y to the south.
        /// </summary>
        public static void CoordinatesToTile(double longitude, double latitude, int zoom, out double x, out double y)
        {
            double countTiles = 1 << zoom;
            double latitudeRad = latitude * Math.PI / 180;

            x = (longitude + 180) / 360 * countTiles;
            y = (1 - Math.Log(Math.Tan(latitudeRad) + 1 / Math.Cos(latitudeRad)) / Math.PI) / 2 * countTiles;
        }

        /// <summary>
        /// The inverse of CoordinatesToTile: tile coordinates back to longitude and latitude in
        /// degrees.
        /// </summary>
        public static void TileToLatLong(double x, double y, int zoom, out double longitude, out double latitude)
        {
            double countTiles = 1 << zoom;
            double n = Math.PI - 2 * Math.PI * y / countTiles;

            longitude = x / countTiles * 360 - 180;
            latitude = Map3d.Utils.MapUtils.Rad2Deg * Math.Atan(Math.Sinh(n));
        }
    }
}
