using System;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Great-circle calculations on a spherical earth. Positions are in degrees, bearings are true
    /// bearings in degrees, distances are in feet unless a method says nautical miles.
    /// </summary>
    public static class GeoCalc
    {
        /// <summary>
        /// Mean earth radius, 6371 km, in nautical miles.
        /// </summary>
        private const double EarthRadiusNm = 3440.065;

        public static double RadiansToDegrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// Wraps an angle in degrees into the range 0 to 360, e.g. 370 gives 10 and -90 gives 270.
        /// </summary>
        public static double Normalize(double degrees)
        {
            return ((degrees % 360.0) + 360.0) % 360.0;
        }

        /// <summary>
        /// Signed smallest turn in degrees from the first to the second direction, in the range
        /// -180 to 180, e.g. 350 and 10 give 20.
        /// </summary>
        public static double GetAngleBetween(double fromDegrees, double toDegrees)
        {
            double angle = Normalize(toDegrees - fromDegrees);
            if (angle > 180.0) angle -= 360.0;
            return angle;
        }

        public static double distanceFeet(GeoLocation from, GeoLocation to)
        {
            return distanceFeet(from.Latitude, from.Longitude, to.Latitude, to.Longitude);
        }

        /// <summary>
        /// Great-circle distance in feet (haversine formula).
        /// </summary>
        public static double distanceFeet(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = DegreesToRadians(lat2 - lat1);
            double dLon = DegreesToRadians(lon2 - lon1);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(DegreesToRadians(lat1)) * Math.Cos(DegreesToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return c * EarthRadiusNm * Definitions.NmInFeet;
        }

        public static double degreeBearing(GeoLocation from, GeoLocation to)
        {
            return degreeBearing(from.Latitude, from.Longitude, to.Latitude, to.Longitude);
        }

        /// <summary>
        /// Initial true bearing in degrees, 0 to 360, of the great circle from the first point to
        /// the second.
        /// </summary>
        public static double degreeBearing(double lat1, double lon1, double lat2, double lon2)
        {
            double phi1 = DegreesToRadians(lat1);
            double phi2 = DegreesToRadians(lat2);
            double dLon = DegreesToRadians(lon2 - lon1);
            double y = Math.Sin(dLon) * Math.Cos(phi2);
            double x = Math.Cos(phi1) * Math.Sin(phi2) - Math.Sin(phi1) * Math.Cos(phi2) * Math.Cos(dLon);
            return Normalize(RadiansToDegrees(Math.Atan2(y, x)));
        }

        /// <summary>
        /// Returns a new point at the given distance in nautical miles along the given bearing in
        /// degrees; it keeps the altitude of the start point.
        /// </summary>
        public static GeoLocation FindPointAtDistanceFrom(GeoLocation start, double bearingDegrees, double distanceNm)
        {
            double delta = distanceNm / EarthRadiusNm;
            double theta = DegreesToRadians(bearingDegrees);
            double phi1 = DegreesToRadians(start.Latitude);
            double lambda1 = DegreesToRadians(start.Longitude);
            double phi2 = Math.Asin(Math.Sin(phi1) * Math.Cos(delta) + Math.Cos(phi1) * Math.Sin(delta) * Math.Cos(theta));
            double lambda2 = lambda1 + Math.Atan2(Math.Sin(theta) * Math.Sin(delta) * Math.Cos(phi1),
                Math.Cos(delta) - Math.Sin(phi1) * Math.Sin(phi2));
            // Longitude back into the range -180 to 180.
            double longitude = Normalize(RadiansToDegrees(lambda2) + 180.0) - 180.0;
            return new GeoLocation(RadiansToDegrees(phi2), longitude, start.Altitude);
        }

        /// <summary>
        /// Returns a new point at the given distance in feet along the given bearing in degrees,
        /// with the given altitude in feet.
        /// </summary>
        public static GeoLocation FindPointAtDistanceFrom(GeoLocation start, double bearingDegrees, double distanceInFeet, double altitude)
        {
            GeoLocation point = FindPointAtDistanceFrom(start, bearingDegrees, distanceInFeet / Definitions.NmInFeet);
            point.Altitude = altitude;
            return point;
        }
    }
}
