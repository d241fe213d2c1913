/*
 * Scale factors along x, y and z, kept as strings for Model.
 */
namespace WhereAreMyAircraft.KML
{
    public class Scale
    {
        public string x { get; set; }
        public string y { get; set; }
        public string z { get; set; }
    }
}
