/*
 * Latitude/longitude pair with vector-style arithmetic, treating degrees as flat 2D coordinates.
 * Lerp and MoveTowards build on the operators to interpolate or step between positions. Distances
 * are Euclidean in degrees, not meters on the globe.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
    [Serializable]
    public struct MapCoordinates
    {
        public double latitude;
        public double longitude;

        public MapCoordinates(double lat, double lon)
        {
            this.latitude = lat;
            this.longitude = lon;
        }

        /// <summary>
        /// Euclidean length in degrees; (3, 4) gives 5.
        /// </summary>
        public double magnitude
        {
            get { return Math.Sqrt(latitude * latitude + longitude * longitude); }
        }

        public Vector2 GetVector2()
        {
            // Casting to float loses precision: near 55 degrees a float step is about 3.8e-6
            // degrees.
            return new Vector2((float) latitude, (float) longitude);
        }

        public static MapCoordinates Lerp(MapCoordinates a, MapCoordinates b, float t)
        {
            // t is clamped, so the result never extends past a or b.
            t = Mathf.Clamp01(t);

            return new MapCoordinates(a.latitude + (b.latitude - a.latitude) * t,
                a.longitude + (b.longitude - a.longitude) * t);
        }

        /// <summary>
        /// Move from the current value toward the target value at a fixed rate.
        /// </summary>
        public static MapCoordinates MoveTowards(MapCoordinates current, MapCoordinates target, double maxDistanceDelta)
        {
            MapCoordinates a = target - current;
            double magnitude = a.magnitude;
            // The zero check avoids dividing by zero when the points coincide. Example: current
            // (0,0), target (3,4) and maxDistanceDelta 1 give magnitude 5 and return (0.6, 0.8).
            if ((magnitude <= maxDistanceDelta) || (magnitude == 0.0f))
                return target;
            return current + (a/magnitude)*maxDistanceDelta;
        }

        public static MapCoordinates operator -(MapCoordinates a, MapCoordinates b)
        {
            return new MapCoordinates(a.latitude - b.latitude, a.longitude - b.longitude);
        }
        
        public static MapCoordinates operator /(MapCoordinates a, double d)
        {
            return new MapCoordinates(a.latitude / d, a.longitude / d);
        }
        
        public static MapCoordinates operator *(MapCoordinates a, double d)
        {
            return new MapCoordinates(a.latitude * d, a.longitude * d);
        }
        
        /// <summary>
        /// Adds the same scalar to both latitude and longitude.
        /// </summary>
        public static MapCoordinates operator +(MapCoordinates a, double d)
        {
            return new MapCoordinates(a.latitude + d, a.longitude + d);
        }

        public static MapCoordinates operator +(MapCoordinates a, MapCoordinates d)
        {
            return new MapCoordinates(a.latitude + d.latitude, a.longitude + d.longitude);
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", latitude, longitude);
        }
    }
}
