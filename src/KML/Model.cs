/*
 * Groups a model's location, orientation, scale, link and resource map, with altitudeMode kept as
 * a plain string.
 */
using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    public class Model
    {
        /// <summary>
        /// Written as an XML attribute named id rather than as a child element.
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public string id;
        public string altitudeMode { get; set; }

        public Location Location { get; set; }

        public Orientation Orientation { get; set; }

        public Scale Scale { get; set; }

        public Link Link { get; set; }

        public ResourceMap ResourceMap { get; set; }
    }

}
