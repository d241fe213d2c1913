/*
 * Adds one nesting level so that Polygon boundaries hold a LinearRing.
 */
namespace WhereAreMyAircraft.KML
{
    public class LinearRingWrapper
    {
        public LinearRing LinearRing { get; set; }
    }
}
