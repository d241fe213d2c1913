namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// View on a point, in degrees; altitude is in metres. With no range the camera sits at that
    /// altitude above the point, looking down.
    /// </summary>
    public class LookAt
    {
        public double longitude { get; set; }
        public double latitude { get; set; }
        public double altitude { get; set; }
        public string altitudeMode { get; set; }
    }
}
