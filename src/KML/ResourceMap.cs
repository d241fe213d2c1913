/*
 * Holds Alias entries, and XmlElement makes each one a repeated Alias element without a wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    public class ResourceMap
    {
        [XmlElement(ElementName = "Alias")]
        public List<Alias> aliases;
    }
}
