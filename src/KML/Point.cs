namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Coordinates are one preformatted "longitude,latitude,altitude" tuple with the altitude in
    /// metres; without an altitudeMode the point is clamped to the ground.
    /// </summary>
    public class Point
    {
        public string altitudeMode { get; set; }
        public string coordinates { get; set; }
    }
}
