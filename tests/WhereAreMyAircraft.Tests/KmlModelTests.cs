using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using WhereAreMyAircraft.KML;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    public class KmlModelTests
    {
        private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

        private static XElement Serialize(kml data)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(kml)).Serialize(writer, data);
            return XElement.Parse(writer.ToString());
        }

        private static string[] Children(XElement e)
        {
            return e.Elements().Select(c => c.Name.LocalName).ToArray();
        }

        // A placemark with a point gives the KML 2.2 elements in schema order, all in the KML
        // namespace; a placemark with a model carries only that one geometry.
        [Fact]
        public void PlacemarkWithPointSerializesToKml22()
        {
            Placemark pin = new Placemark();
            pin.name = "EGLL";
            pin.description = "Parked";
            pin.Style = new Style();
            pin.Style.LabelStyle = new LabelStyle();
            pin.Style.LabelStyle.color = "ff1478fa";
            pin.Style.IconStyle = new IconStyle();
            pin.Style.IconStyle.color = "ffffffff";
            pin.Style.IconStyle.scale = 1.0;
            pin.Style.IconStyle.hotSpot = new hotSpot();
            pin.Style.IconStyle.hotSpot.x = 0.5;
            pin.Style.IconStyle.hotSpot.xunits = "fraction";
            pin.Style.IconStyle.Icon = new Icon();
            pin.Style.IconStyle.Icon.href = "pin.png";
            pin.Point = new Point();
            pin.Point.altitudeMode = "absolute";
            pin.Point.coordinates = "-0.4614000000,51.4775000000,25";
            Placemark line = new Placemark();
            line.LineString = new LineString();
            line.LineString.tesselate = 1;
            Placemark model = new Placemark();
            model.Point = new Point();
            model.Model = new Model();

            kml data = new kml();
            data.Document = new Document();
            data.Document.name = "export";
            data.Document.folders = new List<Folder>();
            data.Document.folders.Add(new Folder());
            data.Document.folders[0].Placemarks = new List<Placemark> { pin, line, model };
            XElement root = Serialize(data);

            Assert.Equal(Kml + "kml", root.Name);
            Assert.All(root.DescendantsAndSelf(), e => Assert.Equal(Kml, e.Name.Namespace));
            XElement[] placemarks = root.Element(Kml + "Document").Element(Kml + "Folder").Elements(Kml + "Placemark").ToArray();
            Assert.Equal(new[] { "name", "description", "Style", "Point" }, Children(placemarks[0]));
            Assert.Equal(new[] { "IconStyle", "LabelStyle" }, Children(placemarks[0].Element(Kml + "Style")));
            XElement iconStyle = placemarks[0].Element(Kml + "Style").Element(Kml + "IconStyle");
            Assert.Equal(new[] { "color", "scale", "heading", "Icon", "hotSpot" }, Children(iconStyle));
            Assert.Equal("0.5", (string)iconStyle.Element(Kml + "hotSpot").Attribute("x"));
            Assert.Equal("fraction", (string)iconStyle.Element(Kml + "hotSpot").Attribute("xunits"));
            Assert.Equal(new[] { "altitudeMode", "coordinates" }, Children(placemarks[0].Element(Kml + "Point")));
            Assert.Equal("-0.4614000000,51.4775000000,25", (string)placemarks[0].Element(Kml + "Point").Element(Kml + "coordinates"));
            Assert.Equal("1", (string)placemarks[1].Element(Kml + "LineString").Element(Kml + "tessellate"));
            Assert.Equal(new[] { "Model" }, Children(placemarks[2]));
        }

        [Fact]
        public void NetworkLinkFollowsSchemaOrder()
        {
            kml data = new kml();
            data.Document = new Document();
            data.Document.NetworkLink = new NetworkLink();
            data.Document.NetworkLink.flyToView = "0";
            data.Document.NetworkLink.refreshVisibility = "0";
            data.Document.NetworkLink.Link = new Link();
            data.Document.NetworkLink.Link.href = "live.kml";
            data.Document.NetworkLink.Link.refreshMode = "onInterval";
            data.Document.NetworkLink.Link.refreshInterval = "5";
            data.Document.LookAt = new LookAt();
            data.Document.LookAt.altitudeMode = "relativeToGround";

            XElement document = Serialize(data).Element(Kml + "Document");

            Assert.Equal(new[] { "LookAt", "NetworkLink" }, Children(document));
            Assert.Equal(new[] { "longitude", "latitude", "altitude", "altitudeMode" }, Children(document.Element(Kml + "LookAt")));
            Assert.Equal(new[] { "refreshVisibility", "flyToView", "Link" }, Children(document.Element(Kml + "NetworkLink")));
            Assert.Equal(new[] { "href", "refreshMode", "refreshInterval" }, Children(document.Element(Kml + "NetworkLink").Element(Kml + "Link")));
        }
    }
}
