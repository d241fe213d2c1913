/*
 * XmlSerializer mapping for a SimBase.Document add-on file: header attributes with defaults, the
 * add-on name and description, and its enabled and disabled component lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WhereAreMyAircraft
{
    [XmlRoot(ElementName = "SimBase.Document")]
    public class AddOnXml
    {
        [XmlAttribute("Type")]
        public string type = "AddOnXml";
        [XmlAttribute("version")]
        public string version = "4,0";
        [XmlAttribute("id")]
        public string id = "add-on";
        [XmlElement(ElementName = "AddOn.Name")]
        public string addonName;
        [XmlElement(ElementName = "AddOn.Description")]
        public string addOnDescription; 

        [XmlElement(ElementName = "AddOn.Component")]
        public List<AddonComponent> components;

        [XmlElement(ElementName = "AddOn.Component.Disabled")]
        public List<AddonComponent> disabledComponents;

        /// <summary>
        /// Runtime-only fields, skipped by XmlSerializer when reading and writing.
        /// </summary>
        [XmlIgnore]
        public string path;

        [XmlIgnore]
        public AddonPackage package;

        public override string ToString()
        {
            return addonName;
        }
    }
}
