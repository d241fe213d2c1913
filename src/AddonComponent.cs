using System;
using System.Xml.Serialization;

namespace WhereAreMyAircraft
{
    //part of class AddOnXml
    //not all properties are interesting for WAMA (selected): 
    //e.g. is ignored
    //<Disabled>TRUE</Disabled>
    //<ManagedRequired>FALSE</ManagedRequired>

    public class AddonComponent : IComparable<AddonComponent>
    {
        //Category="Scenery"
        [XmlElement(ElementName = "Category")]
        public string Category;

        //Path - path where the content folder is located
        //if relative path, use the xml folder of "parent" class AddOnXml as start folder
        //<Path>Marseille\SimObjects\Scenery</Path>
        [XmlElement(ElementName = "Path")]
        public string Path;

        //<Name>MarseilleScenery</Name>
        [XmlElement(ElementName = "Name")]
        public string Name;

        /// <summary>
        /// Left null when the element is absent, as for every field here; the text is stored as
        /// read and not parsed.
        /// </summary>
        [XmlElement(ElementName = "Type")]
        public string Type;
        [XmlElement(ElementName = "Layer")]
        public string Layer;

        //<CommandLine></CommandLine>
        [XmlElement(ElementName = "CommandLine")]
        public string CommandLine;

        [XmlElement(ElementName = "DLLType")]
        public string DLLType; //"StandAlone"

        //If DllStartName and DllEndName are available, use them to [un]load attached code
        //https://docs.flightsimulator.com/html/index.htm#t=Content_Configuration%2FPackage_Manager.htm
        [XmlElement(ElementName = "DLLStartName")]
        public string DLLStartName; //DllStart="atcdll_start"

        [XmlElement(ElementName = "DLLStopName")]
        public string DLLStopName; //DllEnd="atcdll_end"

        /// <summary>
        /// Kept as text: a bool field would make XmlSerializer reject "TRUE", since xs:boolean
        /// accepts only true, false, 1 and 0.
        /// </summary>
        [XmlElement(ElementName = "NewConsole")]
        public string NewConsole;   //"TRUE",


        //following elements are that only define the path of the file, then PATH in xml file has to be relative path based on this path !!! SEE "trans-siberian-railway-package" !!!
        //    <Package path="Marseille">
        //    <AddOn component="ADDITIONAL_MANAGED_CODE">
        //    <AddOn component="OTHER">
        //    <AddOn component="SCENERY_COMPONENT">...

        //Only usefull in combination with addon.xml file old Content Structure of version 3.7 or lower
        //<AddOn.Component id="MarseilleScenery">
        [XmlIgnore]
        public AddonPackage package;

        /// <summary>
        /// None of the XmlIgnore fields come from the file; they stay at their defaults until set
        /// after deserializing.
        /// </summary>
        [XmlIgnore]
        public SceneryElement eleRef;

        [XmlIgnore]
        public int index; //set te same index as parent Package, to sort this element together

        [XmlIgnore]
        public int configIndex;

        [XmlIgnore]
        public bool active;

        /// <summary>
        /// Orders by index alone, so components sharing their package's index compare equal and
        /// List.Sort, being unstable, may reorder them.
        /// </summary>
        int IComparable<AddonComponent>.CompareTo(AddonComponent other)
        {
            return index.CompareTo(other.index);
        }
    }
}
