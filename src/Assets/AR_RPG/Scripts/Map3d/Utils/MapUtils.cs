/*
 * Computes great-circle distances between latitude/longitude pairs and decides whether a map
 * marker is close enough for the player to act on it. DistanceTo does the math in statute miles
 * and converts to the requested unit. The kilometre and metre wrappers build on it, and
 * CheckActionDistance pairs it with the current GPS fix from PositionGPSController.
 */
using System;
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Map3d.Utils
{
    public class MapUtils
    {
        public const double R = 6371; // radius of earth in km
        public const double Deg2Rad = Math.PI / 180;
        public const double Rad2Deg = 180 / Math.PI;

        public static double DistanceBetweenPointsKm(MapCoordinates point1, MapCoordinates point2) {
            double distance = DistanceTo(point1.latitude, point1.longitude, point2.latitude, point2.longitude, 'K');
            return distance;
        }

        /// <summary>
        /// Uses the spherical law of cosines: the central angle is turned into degrees, each degree
        /// counts as 60 nautical miles, and 1.1515 converts those to statute miles. Example: two
        /// equator points one degree of longitude apart give acos(cos 1°) = 1°, then 60 × 1.1515 ≈
        /// 69.09 miles, then × 1.609344 ≈ 111.2 km.
        /// </summary>
        public static double DistanceTo(double lat1, double lon1, double lat2, double lon2, char unit = 'K')
        {
            double rlat1 = Math.PI * lat1 / 180;
            double rlat2 = Math.PI * lat2 / 180;
            double theta = lon1 - lon2;
            double rtheta = Math.PI * theta / 180;
            double dist =
                Math.Sin(rlat1) * Math.Sin(rlat2) + Math.Cos(rlat1) *
                Math.Cos(rlat2) * Math.Cos(rtheta);
            dist = Math.Acos(dist);
            dist = dist * 180 / Math.PI;
            dist = dist * 60 * 1.1515;

            switch (unit)
            {
                case 'K': //Kilometers -> default
                    return dist * 1.609344;
                case 'N': //Nautical Miles 
                    return dist * 0.8684;
                case 'M': //Miles
                    return dist;
            }

            // Any unit other than K, N or M falls through to here and yields statute miles.
            return dist;
        }

        public static double DistanceBetweenGameMarkerMeters(GameMarkerBase point1, GameMarkerBase point2) {
            double distance = DistanceBetweenPointsKm(point1.GetPosition(), point2.GetPosition());
            distance *= 1000;
            return distance;
        }

        /// <summary>
        /// Returns the direction from point 1 to point 2 in degrees, measured from the +x axis
        /// toward +y, in (-180, 180]; for example, (0,0) to (0,1) gives 90.
        /// </summary>
        public static double Angle2D(double p1x, double p1y, double p2x, double p2y)
        {
            return Math.Atan2(p2y - p1y, p2x - p1x) * Rad2Deg;
        }

        /// <summary>
        /// Возвращает согласно координатам местоположения и цели, находтся ли цель в радиусе истинного взаимодейтсвия.
        /// </summary>
        public static bool CheckActionDistance(Scripts.Map3d.Objects.Markers.GameMarkerBase marker) {
            MapCoordinates coordinates = new MapCoordinates();
            // Without a GPS fix the marker counts as out of range.
            if (AccessController<PositionGPSController>.instance.GetLocation(ref coordinates))
            {
                var distanceObjects = MapUtils.DistanceBetweenPointsKm(coordinates, marker.GetPosition());
                // The distance is in kilometres and is compared directly, so MinDistanceAction
                // works as a kilometre threshold here.
                return distanceObjects < marker.MinDistanceAction;// если расстояние меньше минимального - можно действовать
            }
            return false;
        }
    }
}
