/*
 * Classes that XmlSerializer maps to a content.xml list of Package elements, each with only a name
 * and an active attribute. Package adds runtime-only data: its folder path, ordering layer,
 * manifest, layout and file totals. CheckPackageFiles fills those totals through a recursive
 * DirSize walk. ExportToSceneryCfg writes a package as a numbered scenery.cfg-style area, with
 * index 0 reserved for the [General] header. Package sorts by ContentLayer and compares equal by
 * path, or by name when a path is missing; Manifest, Layout and their parts are plain data
 * holders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

//classes to read and write content.xml (marker: 1,...,4)
//marker: 5 - 7 "sub_package" not yet supported

namespace WhereAreMyAircraft
{

    [XmlRoot(ElementName = "Content")]
    public class ContentXml
    {
        [XmlElement(ElementName = "Package")]
        public List<Package> packages;

        [XmlIgnore]
        public string path;
    }

    /// marker: 1
    [XmlRoot(ElementName = "Package")]
    public class Package : IComparable<Package>, System.IEquatable<Package>
    {
        [XmlAttribute("name")]
        public string name;
        [XmlAttribute("active")]
        public bool active;

        [XmlIgnore]
        public string referencePath;

        [XmlIgnore]
        public string path;

        [XmlIgnore]
        public int ContentLayer; //needed for order in sceneryConfiguration; add-on target: 0...99; community target: 100...999; official target: 1000...9999

        [XmlIgnore]
        public PACKAGE_ACTION action = PACKAGE_ACTION.NONE;

        [XmlIgnore]
        public PACKAGE_TYPE type = PACKAGE_TYPE.Community; // Addon,Community,Official

        [XmlIgnore]
        public ASSET_TYPE asset = ASSET_TYPE.Folder;

        [XmlIgnore]
        public Manifest manifest;

        [XmlIgnore]
        public Layout layout;

        [XmlIgnore]
        public bool isIncomplete;

        [XmlIgnore]
        public bool isScenery;

        [XmlIgnore]
        public int SceneryLayer;

        [XmlIgnore]
        public string SceneryPath;

        //cumulated data of Layout.json file
        [XmlIgnore]
        public int numFiles;
        [XmlIgnore]
        public double sizeByte;

        //information if that scenery layout OR package is also available in another Package location
        [XmlIgnore]
        public Boolean modelLibConflict;

        /// <summary>
        /// Resets the totals, then walks path. Any failure, such as a missing folder, a null path
        /// or denied access, is swallowed and leaves whatever was counted up to that point.
        /// </summary>
        public void CheckPackageFiles()
        {
            try
            {
                numFiles = 0;
                sizeByte = 0;

                DirSize(new DirectoryInfo(path));
            }
            catch { }
        }

        /// <summary>
        /// Recursive and additive: it adds the file count and byte lengths of d and all its
        /// subfolders to this package's fields without resetting them, so a fresh total needs the
        /// reset in CheckPackageFiles first.
        /// </summary>
        public void DirSize(DirectoryInfo d)
        {
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                numFiles++;
                sizeByte += fi.Length;
            }

            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                DirSize(di);
            }
        }

        public void ExportToSceneryCfg(StreamWriter writer, int index)
        {
            // Index 0 writes only the [General] header and not this package's own data, so the
            // package given index 0 is not written as an area.
            if (index == 0)
            {
                writer.WriteLine("[General]");
                writer.WriteLine("Title=MSFS Scenery");
                writer.WriteLine("Description=MSFS Scenery Areas Data");
                writer.WriteLine("Clean_on_Exit=TRUE");
            }
            else
            {
                // The area number is zero-padded while Layer is not: index 7 gives [Area.007] and
                // Layer=7.
                writer.WriteLine("[Area." + make3Digits(index) + "]");
                writer.WriteLine("Title=" + name);
                writer.WriteLine("Local=" + path);
                writer.WriteLine("Layer=" + index);
                writer.WriteLine("Active=" + (active ? "TRUE" : "FALSE"));
                writer.WriteLine("Required=FALSE");
                writer.WriteLine();
            }
        }
        /// <summary>
        /// Left-pads to three digits: 5 gives "005" and 42 gives "042"; values of 100 or more are
        /// returned unchanged, so 1234 stays "1234".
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

        public void ToggleActive()
        {
            // Marks the package with ENABLE_DISABLE before flipping active, so the pending change
            // is recorded alongside the new state.
            action = PACKAGE_ACTION.ENABLE_DISABLE;
            active = !active;
        }

        //IComparable
        public int CompareTo(Package other)
        {
            // Sorts ascending by ContentLayer; equal layers compare as 0, which leaves their
            // relative order to the sort.
            return ContentLayer.CompareTo(other.ContentLayer);
        }

        //IEquatable
        bool System.IEquatable<Package>.Equals(Package other)
        {
            // Reached through IEquatable, so List<Package>.Contains and IndexOf use it. Paths are
            // compared case-insensitively, with names compared instead when either path is null.
            if (path == null || other.path == null)
                return name.ToLower().Equals(other.name.ToLower());

            return path.ToLower().Equals(other.path.ToLower());
        }

        [XmlIgnore]
        public string Title
        {
            get
            {
                // The title is kept only in the manifest: reads give "" when there is no manifest,
                // and writes are dropped.
                if (manifest != null) return manifest.title;
                return "";
            }
            set
            {
                if (manifest != null) manifest.title = value;
            }
        }

        [XmlIgnore]
        public string Key
        {
            get
            {
                // Joins both parts so packages with equal names but different folders stay
                // distinct; a name "a" with no path gives "a|Empty".
                return (name != null ? name : "Empty") + "|" + (path != null ? path : "Empty");
            }
        }

        public override string ToString()
        {
            return (name != null ? name : path);
        }
    }

    /// marker: 2
    public class Manifest
    {
        public string name;
        public List<Dependency> dependencies { get; set; }
        public string content_type { get; set; }
        public string title { get; set; }
        public string manufacturer { get; set; }
        public string creator { get; set; }
        public string package_version { get; set; }
        public string minimum_game_version { get; set; }
        public ReleaseNote release_notes { get; set; }
        public string total_package_size { get; set; }
    }
    public class Dependency
    {
        public string name { get; set; }
        public string package_version { get; set; }
    }
    public class ReleaseNote
    {
        public ReleaseNoteContent neutral { get; set; }
    }
    public class ReleaseNoteContent
    {
        public string LastUpdate { get; set; }
        public string OlderHistory { get; set; }
    }

    /// marker: 4,5
    public class Layout
    {
        public List<FileData> content { get; set; }
    }
    public class FileData
    {
        public string path { get; set; }
        public long size { get; set; }
        public long date { get; set; }
    }
}
