using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Root of a KML 2.2 file. The namespace is declared here only; child elements are written
    /// unprefixed and so belong to it as well.
    /// </summary>
    [XmlRoot("kml", Namespace = "http://www.opengis.net/kml/2.2")]
    public class kml
    {
        public Document Document { get; set; }
    }
}
