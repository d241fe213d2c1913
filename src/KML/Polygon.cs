/*
 * Polygon settings kept as strings, with outer and inner boundaries that each wrap a LinearRing.
 */
namespace WhereAreMyAircraft.KML
{
    public class Polygon
    {
        public string extrude { get; set; }
        public string tessellate { get; set; }
        public string altitudeMode { get; set; }
        public LinearRingWrapper outerBoundaryIs { get; set; }
        public LinearRingWrapper innerBoundaryIs { get; set; }
    }
}
