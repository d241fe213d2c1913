/*
 * Reads an add-ons config file into a list of AddonPackage objects. ReadData scans the file once
 * and opens a package at each [Package...] or [Entry...] header. It feeds the lines that follow to
 * AddonPackage.AddLine until AddLine rejects a new section header. It then names the package after
 * the last folder of its Path and stores it. Lines of any other section are read and dropped;
 * AddonPackage can also write itself back out as a [Package.N] section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WhereAreMyAircraft
{

    //new classes to handle addon.cfg file
    public class AddOnConfig
    {
        public string filename;

        public List<AddonPackage> packages;

        public System.Collections.Generic.List<DiscoveryPath> discoveryPaths;

        /// <summary>
        /// Used as StreamReader's fallback encoding; byte order mark detection is on, so a BOM at
        /// the start of the file takes precedence.
        /// </summary>
        public Encoding fileEncoding;

        public AddOnConfig(string filename, Encoding fileEncoding)
        {
            this.filename = filename;
            this.fileEncoding = fileEncoding;
            packages = new List<AddonPackage>();
            discoveryPaths = new List<DiscoveryPath>();
        }

        public void ReadData()
        {
            string line;

            // Read the file and display it line by line.
            using (StreamReader reader = new StreamReader(filename, fileEncoding, true))
            {
                // Primes the loop; on an empty file line is null, nothing matches and the do-while
                // ends after one pass.
                line = reader.ReadLine();
                do
                {
                    Boolean readNextLine = true;

                    // The header test is case-insensitive on the trimmed line, so "[package.3]"
                    // and "  [Entry]" both open a package; any other line, including other section
                    // headers, falls through and is skipped.
                    if ((line != null) && ((line.Trim().ToLower().StartsWith("[Package".ToLower())) || (line.Trim().ToLower().StartsWith("[Entry".ToLower())))) //could be "[Entry] or [Package.0]
                    {
                        AddonPackage p = new AddonPackage(line.Trim());
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (!p.AddLine(line))
                            {
                                DirectoryInfo d = new DirectoryInfo(p.Path);
                                p.name = d.Name;
                                packages.Add(p);
                                // The line that ended this package is a section header that may
                                // open the next one, so it is kept and tested again at the top of
                                // the loop instead of being read past.
                                readNextLine = false;
                                break;
                            }
                        }
                        //last line in file must close open structure
                        if (line == null)
                        {
                            // End of file was reached inside a package with no header to close it,
                            // so it is stored here; line is null, so the do-while then exits.
                            DirectoryInfo d = new DirectoryInfo(p.Path);
                            p.name = d.Name;
                            packages.Add(p);
                        }
                    }
                    if (readNextLine)
                        line = reader.ReadLine();
                }
                while (line != null);
            }
        }
    }

    /// <summary>
    /// A [DiscoveryPath.N] section of add-ons.cfg; ReadData skips these sections, so the list
    /// stays empty.
    /// </summary>
    public class DiscoveryPath
    {
    }

    public class AddonPackage : IComparable<AddonPackage>
    {
        /// <summary>
        /// Holds the trimmed section header ReadData passed to the constructor, such as
        /// [Package.0].
        /// </summary>
        public string type; //"Path" , "Disabled"
        public string name; //The name of the add-on is the last folder name of the path (i.e. "<siminstall>/Addons/Scenery1")
        public int index;


        //addonsCfg properties:
        public string Title;
        public string Path;
        public string Type;
        public bool Active;
        public bool Required;

        public AddOnXml addonXml = null; //content of file Addons\Scenery1\content.xml after init stage

        public AddonPackage(string type)
        {
            this.type = type;
        }

        /// <summary>
        /// Returns false for null or for a line starting with '[' that is not a // comment, which
        /// marks the next section. Every other line returns true. Keys are matched by
        /// case-insensitive prefix, and the value is the trimmed text between the first '=' and any
        /// second one, so "Path = C:\x" gives "C:\x". Unknown keys are ignored.
        /// </summary>
        public bool AddLine(string line)
        {
            if ((line == null) || (!line.Trim().StartsWith("//") && line.StartsWith("["))) return false;

            if (line.ToLower().StartsWith("Path".ToLower())) Path = line.Split('=')[1].Trim();
            if (line.ToLower().StartsWith("Active".ToLower()))
            {
                string active = line.Split('=')[1].Trim();
                // Any value whose lowercase form begins with "true" counts as true; everything
                // else sets false.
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
            if (line.ToLower().StartsWith("Title".ToLower())) Title = line.Split('=')[1].Trim();
            if (line.ToLower().StartsWith("Type".ToLower())) Type = line.Split('=')[1].Trim();

            return true;
        }

        public void WriteToAddonsCfg(StreamWriter writer, int index)
        {
            // Path is always written; Title and Type are omitted when empty, and the flags are
            // written in upper case.
            writer.WriteLine("[Package." + index + "]");
            writer.WriteLine("Path=" + Path);
            if ((Title != null) && (Title.Length > 0)) writer.WriteLine("Title=" + Title);
            if ((Type != null) && (Type.Length > 0)) writer.WriteLine("Type=" + Type);
            writer.WriteLine("Active=" + (Active ? "TRUE" : "FALSE"));
            writer.WriteLine("Required=" + (Required ? "TRUE" : "FALSE"));
        }

        /// <summary>
        /// Explicit implementation, used through IComparable&lt;AddonPackage&gt; (for example by
        /// List.Sort); it orders packages ascending by index.
        /// </summary>
        int IComparable<AddonPackage>.CompareTo(AddonPackage other)
        {
            return index.CompareTo(other.index);
        }
    }
}
