/*
 * Holds the .fxml file as an XDocument loaded in the constructor; the overrides edit that tree and
 * Save writes all of it back. Sections are found anywhere in the document, properties only as
 * direct children of their section, and both use the first element whose Name attribute matches
 * case-insensitively.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// A flight saved as XML (.fxml): Section elements (attribute Name) holding Property elements
    /// (attributes Name and Value) under Flight.Sections.
    /// </summary>
    public class SavedSimXml : SavedSim
    {
        private XDocument doc;

        public SavedSimXml(string path) : base(path)
        {
            doc = XDocument.Load(path);
            ReadValues();
        }

        private static bool NameIs(XElement element, string name)
        {
            // A missing Name attribute casts to null, which never equals a non-null name.
            return string.Equals((string)element.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase);
        }

        private XElement FindSection(string section)
        {
            return doc.Descendants("Section").FirstOrDefault(e => NameIs(e, section));
        }

        protected override string GetValue(string section, string key)
        {
            XElement s = FindSection(section);
            XElement p = s == null ? null : s.Elements("Property").FirstOrDefault(e => NameIs(e, key));
            // A property without a Value attribute also gives null, the same as a missing
            // property.
            return p == null ? null : (string)p.Attribute("Value");
        }

        protected override void SetValue(string section, string key, string value)
        {
            XElement s = FindSection(section);
            if (s == null)
            {
                // A new section goes under the first Flight.Sections element, or under the root
                // when the file has none.
                s = new XElement("Section", new XAttribute("Name", section));
                (doc.Descendants("Flight.Sections").FirstOrDefault() ?? doc.Root).Add(s);
            }
            XElement p = s.Elements("Property").FirstOrDefault(e => NameIs(e, key));
            if (p == null)
                s.Add(new XElement("Property", new XAttribute("Name", key), new XAttribute("Value", value)));
            else
                p.SetAttributeValue("Value", value);
        }

        protected override void RemoveSection(string section)
        {
            XElement s = FindSection(section);
            if (s != null)
                s.Remove();
        }

        protected override void Save()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Writes indented UTF-8 without a byte order mark, so existing formatting in the file
            // is not kept.
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                doc.Save(writer);
            }
        }
    }
}
