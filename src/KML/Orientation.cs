/*
 * Heading, tilt and roll, kept as strings and used by Model.
 */
namespace WhereAreMyAircraft.KML
{
    public class Orientation
    {
        public string heading { get; set; }
        public string tilt { get; set; }
        public string roll { get; set; }
    }
}
