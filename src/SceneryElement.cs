/*
 * Represents one scenery entry, built either from key=value config sections or from a content.xml
 * package, depending on the constructor used. AddLine parses the section body into fields.
 * IsSceneryPathOK resolves Local to a folder and checks it for .bgl files once, caching the
 * answer. CompareTo orders entries by Layer and breaks ties by source and then by package and
 * component index.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WhereAreMyAircraft
{
    //helper class to handle Packages.xml or addons.xml and Addonmanager content.xml together, used as reference in this local classes defined in this class.
    //field names are based on Addon.cfg keys with captial first letter
    public class SceneryElement : IComparable<SceneryElement>
    {
        public PARENT parent;
        public string Package;
        public string Title;
        public string Local;
        public string Texture_ID;
        public bool Active;
        public bool Required;
        /// <summary>
        /// Starts at -1 in both constructors and changes only when a Layer line is parsed.
        /// </summary>
        public int Layer;

        //cumulated data - mainly for display
        public int numFiles;
        public double sizeMbyte;

        //refrences
        public AddonPackage packageRef;
        public AddonComponent componentRef;

        /// <summary>
        /// Cached result of IsSceneryPathOK, valid only while pathScanned is true; clearing
        /// pathScanned forces a rescan.
        /// </summary>
        private Boolean isPathOK;
        public Boolean pathScanned;
        public string sceneryPath;
        public PACKAGE_TYPE type;

        /// <summary>
        /// Raw copy of every accepted section line, comments included.
        /// </summary>
        private List<string> body = new List<string>();

        //this constructor handles an entry in addons.cfg xml
        public SceneryElement(PARENT parent, string package)
        {
            this.parent = parent;
            this.Package = package;
            Layer = -1;
        }

        //this constructor handles an entry in Official/Collection content.xml
        public SceneryElement(PACKAGE_TYPE type, string local)
        {
            this.type = type;
            this.Local = local;
            Layer = -1;
        }

        /// <summary>
        /// Uses the same section-end rule as AddonPackage.AddLine: null, or a line beginning
        /// directly with '[', returns false and is not stored.
        /// </summary>
        public bool AddLine(string line)
        {
            if ((line == null) || (!line.Trim().StartsWith("//") && line.StartsWith("["))) return false;
            body.Add(line);

            if (line.ToLower().StartsWith("Title".ToLower())) Title = line.Split('=')[1].Trim();
            if (line.ToLower().StartsWith("Local".ToLower())) Local = line.Split('=')[1].Trim();
            // Remote and Texture_ID apply only while Local is unset. A Local line seen later still
            // overwrites a Remote value, but a Local line seen earlier wins.
            if (line.ToLower().StartsWith("Remote".ToLower()) && (Local == null)) Local = line.Split('=')[1].Trim();
            if (line.ToLower().StartsWith("Texture_ID".ToLower()) && (Local == null)) Texture_ID = line.Split('=')[1].Trim();
            if (line.ToLower().StartsWith("Active".ToLower()))
            {
                string active = line.Split('=')[1].Trim();
                if ((active != null) && (active.ToLower().StartsWith("true")))
                {
                    Active = true;
                }
                else
                {
                    Active = false;
                }
            }
            if (line.ToLower().StartsWith("Required".ToLower()))
            {
                string required = line.Split('=')[1].Trim();
                if ((required != null) && (required.ToLower().StartsWith("true")))
                {
                    Required = true;
                }
                else
                {
                    Required = false;
                }
            }
            // int.Parse throws on a non-numeric value, and the exception propagates out of
            // AddLine.
            if (line.ToLower().StartsWith("Layer".ToLower())) Layer = int.Parse(line.Split('=')[1].Trim());

            return true;
        }

        //inspired by https://www.geeksforgeeks.org/program-to-copy-files-from-one-directory-to-another-in-c/
        public Boolean IsSceneryPathOK(string PathToSimulator)
        {
            // A null Local returns false without marking the element as scanned, so a later call
            // after Local is set still checks the disk.
            if (Local == null) return false;
            if (pathScanned) return isPathOK;

            pathScanned = true;
            isPathOK = false;

            try
            {
                sceneryPath = "";
                // Entries tied to an add-on package resolve Local against the package Path. Other
                // entries resolve a relative Local against the simulator folder and use a rooted
                // one as it is. If no base path is available, sceneryPath stays empty, the
                // DirectoryInfo constructor throws and the catch leaves the result false.
                if ((packageRef != null) && (packageRef.addonXml != null))
                {
                    if (packageRef.Path != null) sceneryPath = Path.Combine(packageRef.Path, Local);
                }
                else
                {
                    if (!System.IO.Path.IsPathRooted(Local))
                    {
                        if (PathToSimulator != null) sceneryPath = Path.Combine(PathToSimulator, Local);
                    }
                    else
                    {
                        sceneryPath = Local;
                    }
                }

                DirectoryInfo di = new DirectoryInfo(sceneryPath);
                if (di.Exists)
                {
                    // Only the first subfolder named scenery, in any case, is checked. If it has
                    // no .bgl files the loop still stops, and the folder's own .bgl files decide.
                    foreach (DirectoryInfo diSub in di.GetDirectories())
                    {
                        if (diSub.Name.ToLower().Equals("scenery"))
                        {
                            if (diSub.GetFiles("*.bgl").Length != 0) isPathOK = true;
                            break;
                        }
                    }
                    if (!isPathOK)
                    {
                        if (di.GetFiles("*.bgl").Length != 0) isPathOK = true;
                    }
                }
            }
            catch { }

            return isPathOK;
        }

        int IComparable<SceneryElement>.CompareTo(SceneryElement other)
        {
            // Ties on Layer: entries from different parents sort by reverse PARENT order.
            // Add-on-xml entries of the same package, matched by reference, sort by component
            // index, and those of different packages by package index. Other equal pairs fall
            // through to the Layer comparison and give 0.
            if (this.Layer == other.Layer)
            {
                if (parent == other.parent)
                {
                    if (parent == PARENT.ADDONXML) //necessary sort by package and component
                    {
                        if (packageRef.Equals(other.packageRef)) return componentRef.index.CompareTo(other.componentRef.index);
                        else return packageRef.index.CompareTo(other.packageRef.index);
                    }
                }
                else
                {
                    return -1 * parent.CompareTo(other.parent);
                }
            }

            return Layer.CompareTo(other.Layer);
        }

        /// <summary>
        /// Same padding as Package.make3Digits: 3 gives "003" and 250 stays "250".
        /// </summary>
        public string make3Digits(int val)
        {
            string value = val + "";
            if (val < 10)
            {
                value = "00" + value;
            }
            else
            {
                if (val < 100)
                {
                    value = "0" + value;
                }
            }
            return value;
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
