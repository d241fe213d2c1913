using System.Collections.Generic;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Members are declared in KML schema order: name and view first, then the features. Lists
    /// are written as repeated elements with no wrapping element.
    /// </summary>
    public class Document
    {
        public string name { get; set; }
        public LookAt LookAt { get; set; }
        [XmlElement("Placemark")]
        public List<Placemark> Placemarks { get; set; }
        [XmlElement("Folder")]
        public List<Folder> folders { get; set; }
        public NetworkLink NetworkLink { get; set; }
    }
}
