using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Coordinates are preformatted "longitude,latitude,altitude" tuples, one per line. extrude
    /// and tessellate are 0 or 1.
    /// </summary>
    public class LineString
    {
        public int extrude { get; set; }
        [XmlElement("tessellate")]
        public int tesselate { get; set; }
        public string altitudeMode { get; set; }
        public string coordinates { get; set; }
    }
}
