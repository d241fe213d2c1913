namespace WhereAreMyAircraft
{
    /// <summary>
    /// A position with the state of the object there. Latitude and longitude are in degrees,
    /// Altitude and Wingspan in feet, Speed in feet per second and Pitch, Bank and Heading in
    /// radians.
    /// </summary>
    public class GeoLocation
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public double Pitch;
        public double Bank;
        public double Heading;
        public double Speed;
        public double Wingspan;
        public long OnGround;
        public string Title;
        public string Name;
        public double CruiseSpeed;
        public long NumberOfEngines;
        public long EngineType;
        public bool ParkingBrakeOn;

        /// <summary>
        /// Altitude stays 0 until it is set.
        /// </summary>
        public GeoLocation(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public GeoLocation(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        /// <summary>
        /// Returns an independent copy; every member is a value or a string, so a shallow copy
        /// shares nothing that can change.
        /// </summary>
        public GeoLocation clone()
        {
            return (GeoLocation)MemberwiseClone();
        }
    }
}
