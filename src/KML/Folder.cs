using System.Collections.Generic;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Named group of placemarks, each written as a repeated Placemark element.
    /// </summary>
    public class Folder
    {
        public string name { get; set; }
        [XmlElement("Placemark")]
        public List<Placemark> Placemarks { get; set; }
    }
}
