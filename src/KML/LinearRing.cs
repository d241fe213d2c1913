/*
 * Holds the coordinates of a ring as one unparsed string.
 */
namespace WhereAreMyAircraft.KML
{
    public class LinearRing
    {
        public string coordinates { get; set; }
    }
}
