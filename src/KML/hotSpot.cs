using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// KML vec2 type: all four values are attributes, e.g. x="0.5" y="0.5" xunits="fraction"
    /// yunits="fraction" for the centre of an image.
    /// </summary>
    public class hotSpot
    {
        [XmlAttribute]
        public double x { get; set; }
        [XmlAttribute]
        public double y { get; set; }
        [XmlAttribute]
        public string xunits { get; set; }
        [XmlAttribute]
        public string yunits { get; set; }
    }
}
