/*
 * Longitude, latitude and altitude, kept as strings rather than numbers, for Model.
 */
namespace WhereAreMyAircraft.KML
{
    public class Location
    {
        public string longitude { get; set; }
        public string latitude { get; set; }
        public string altitude { get; set; }
    }
}
