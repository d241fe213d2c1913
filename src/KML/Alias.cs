/*
 * Holds one pair of target and source hrefs, both plain settable strings.
 */
using System.Xml.Serialization;

namespace WhereAreMyAircraft.KML
{
    public class Alias
    {
        public string targetHref { get; set; }
        public string sourceHref { get; set; }

        public Alias() {
        }
    };
}
