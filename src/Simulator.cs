/*
 * Collects the folders that hold a simulator's simulation objects, for several simulator types.
 * Callers build a Simulator with the constructor that fits the type, may register extra local
 * folders with AddLocalSimObjectsPath, and then call GetSimObjectsPaths, which appends to a list
 * the caller owns. For MSFS only the community and official folders are used. For other types the
 * result holds, in this order: the local folders, the SimObjectPaths lines of the [Main] section
 * of the sim config file (read by ConfigFile), and the active entries and packages of three add-on
 * config files, whose encoding GetEncoding guesses from a byte-order mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using WhereAreMyAircraft.Configfiles;


namespace WhereAreMyAircraft
{
    public class Simulator
    {
        /// <summary>
        /// Chooses which branch of GetSimObjectsPaths runs; every constructor sets it.
        /// </summary>
        private SIMULATOR type;

        /// <summary>
        /// Filled only by AddLocalSimObjectsPath, and only with folders that existed when added; it
        /// is never cleared, so adding the same folder twice returns it twice.
        /// </summary>
        List<string> localPaths = new List<string>();

        /// <summary>
        /// Base for relative paths in AddLocalSimObjectsPath, in the config file, and in Entry-type
        /// add-on packages; the MSFS constructor leaves it null.
        /// </summary>
        public string SimDirectory;

        public string ProgramDataFolder;
        public string AppDataRoamingFolder;


        /// <summary>
        /// Only records the file name at construction; AddPathsFromConfigFile reads it anew on each
        /// call.
        /// </summary>
        public ConfigFile simConfigFile;

        /// <summary>
        /// GetSimObjectsPaths reassigns these three on every call for the P3D types, so each call
        /// reflects the files as they are on disk at that moment.
        /// </summary>
        public AddOnConfig objectsConfigFile;
        public AddOnConfig discoveredAddons;
        public AddOnConfig installedAddons;

        //For MSFS only
        public string LocalCache;
        /// <summary>
        /// Added to the result only if the folder exists; community comes before official.
        /// </summary>
        public string CommunityFolder;
        public string OfficialFolder;
        //

        public Simulator(SIMULATOR type, string installPath, string configFile)
        {
            SimDirectory = installPath;
            // Creating a ConfigFile does not open the file, so a missing or null config path is
            // only noticed later, and it is skipped then.
            simConfigFile = new ConfigFile(configFile);
            this.type = type;
        }

        //Constructor for MSFS
        public Simulator(SIMULATOR type, string localCache , string communityFolder, string officialFolder)
        {
            LocalCache = localCache;
            CommunityFolder = communityFolder;
            OfficialFolder = officialFolder;
            this.type = type;
        }

        public Simulator(SIMULATOR type, string installPath, string programDataPath, string appDataPath, string configFile)
        {
            SimDirectory = installPath;
            simConfigFile = new ConfigFile(configFile);
            ProgramDataFolder = programDataPath;
            AppDataRoamingFolder = appDataPath;
            this.type = type;
        }

        /// <summary>
        /// Appends to retList without clearing it or removing duplicates. For types other than the
        /// P3D ones and MSFS, the add-on fields are not reassigned here, so the add-on step reads
        /// whatever they already hold and skips any that are null.
        /// </summary>
        public void GetSimObjectsPaths(List<string> retList)
        {

            // The add-ons.cfg in the per-user roaming application-data folder becomes
            // discoveredAddons. The add-ons.cfg in the all-users ProgramData folder becomes
            // installedAddons, and the simobjects.cfg beside it becomes objectsConfigFile.
            if (type == SIMULATOR.P3D_V2)
            {
                string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
                string v2 = Path.Combine(appdata, "Prepar3D v2");

                string addoncfgFile = Path.Combine(v2, "add-ons.cfg");
                // When the file is missing, GetEncoding returns Encoding.Default and the
                // AddOnConfig is still created; AddPathsFromAddonCfg checks that the file exists
                // before reading it.
                discoveredAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin");
                v2 = Path.Combine(appdata, "Prepar3D v2");

                addoncfgFile = Path.Combine(v2, "add-ons.cfg");
                installedAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                addoncfgFile = Path.Combine(v2, "simobjects.cfg");
                objectsConfigFile = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));
            }

            // Same layout as the previous branch, with only the version folder changed; at most
            // one of these branches runs, because type holds a single value.
            if (type == SIMULATOR.P3D_V3)
            {
                string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
                string v3 = Path.Combine(appdata, "Prepar3D v3");

                string addoncfgFile = Path.Combine(v3, "add-ons.cfg");

                discoveredAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin");
                v3 = Path.Combine(appdata, "Prepar3D v3");

                addoncfgFile = Path.Combine(v3, "add-ons.cfg");
                installedAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                addoncfgFile = Path.Combine(v3, "simobjects.cfg");
                objectsConfigFile = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));
            }

            if (type == SIMULATOR.P3D_V4)
            {
                string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
                string v4 = Path.Combine(appdata, "Prepar3D v4");

                string addoncfgFile = Path.Combine(v4, "add-ons.cfg");
                discoveredAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin");
                v4 = Path.Combine(appdata, "Prepar3D v4");

                addoncfgFile = Path.Combine(v4, "add-ons.cfg");
                installedAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                addoncfgFile = Path.Combine(v4, "simobjects.cfg");
                objectsConfigFile = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

            }

            if (type == SIMULATOR.P3D_V5)
            {
                string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
                string v5 = Path.Combine(appdata, "Prepar3D v5");

                string addoncfgFile = Path.Combine(v5, "add-ons.cfg");
                discoveredAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin");
                v5 = Path.Combine(appdata, "Prepar3D v5");

                addoncfgFile = Path.Combine(v5, "add-ons.cfg");
                installedAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                addoncfgFile = Path.Combine(v5, "simobjects.cfg");
                objectsConfigFile = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));
            }

            if (type == SIMULATOR.P3D_V6)
            {
                string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
                string v6 = Path.Combine(appdata, "Prepar3D v6");

                string addoncfgFile = Path.Combine(v6, "add-ons.cfg");
                discoveredAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin");
                v6 = Path.Combine(appdata, "Prepar3D v6");

                addoncfgFile = Path.Combine(v6, "add-ons.cfg");
                installedAddons = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));

                addoncfgFile = Path.Combine(v6, "simobjects.cfg");
                objectsConfigFile = new AddOnConfig(addoncfgFile, GetEncoding(addoncfgFile));
            }

            // No config files are read for MSFS, so the add-on fields and localPaths play no part
            // here.
            if (type == SIMULATOR.MSFS)
            {
                if (Directory.Exists(CommunityFolder))
                    retList.Add(CommunityFolder);
                if (Directory.Exists(OfficialFolder))
                    retList.Add(OfficialFolder);
            }
            else
            {
                // The order is kept in the result: local folders, config file paths,
                // simobjects.cfg, the per-user add-ons, then the all-users add-ons.
                retList.AddRange(localPaths);
                AddPathsFromConfigFile(retList);
                AddPathsFromAddonCfg(objectsConfigFile, retList);
                AddPathsFromAddonCfg(discoveredAddons, retList);
                AddPathsFromAddonCfg(installedAddons, retList);
            }
        }

        /// <summary>
        /// Adds a simobjects folder relative to the sim directory, if it exists
        /// </summary>
        /// <param name="subdir">Folder, rooted or relative to the sim directory</param>
        public void AddLocalSimObjectsPath(string subdir)
        {
            // A null subdir becomes empty, and combining it yields SimDirectory itself. For
            // example, "SimObjects\Airplanes" with SimDirectory "C:\Sim" becomes
            // "C:\Sim\SimObjects\Airplanes".
            string a = subdir ?? "";
            if (!Path.IsPathRooted(a))
                a = Path.Combine(SimDirectory, a);
            // A folder that does not exist is dropped without any error.
            if (Directory.Exists(a))
                localPaths.Add(a);
        }

        /// <summary>
        /// Adds the SimObjectPaths entries of the [Main] section of the sim's config file
        /// </summary>
        /// <param name="retList">List of all simobject folders</param>
        private void AddPathsFromConfigFile(List<string> retList)
        {
            // Without a config file name or an existing file, nothing is added.
            if (simConfigFile != null && simConfigFile.fileName != null && File.Exists(simConfigFile.fileName))
            {
                // Reading again replaces any sections from earlier calls.
                simConfigFile.ReadData();
                // The section is matched by case-insensitive prefix, so this finds the first
                // header that starts with "[Main]".
                CfgSection main = simConfigFile.GetSection("[Main]");
                if (main != null)
                {
                    foreach (string line in main.body)
                    {
                        // This is a case-insensitive substring match, so numbered keys match too.
                        // For example, "SimObjectPaths.0=SimObjects\Airplanes" gives parts[1] =
                        // "SimObjects\Airplanes".
                        if (line.ToLower().Contains("SimObjectPaths".ToLower()))
                        {
                            // Only the text between the first and second '=' is used.
                            string[] parts = line.Split('=');
                            string a = parts[1].Trim();
                            // Text after "//" is treated as a trailing comment and cut off before
                            // the path is resolved.
                            if (a.Contains("//"))
                            {
                                a = a.Substring(0, a.IndexOf("//"));
                            }
                            // Relative paths are resolved against the sim directory. Unlike Entry
                            // packages, only folders that exist are added.
                            if (!Path.IsPathRooted(a))
                                a = Path.Combine(SimDirectory, a);
                            if (Directory.Exists(a))
                                retList.Add(a);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the simobjects folders of the active packages listed in an add-ons config file.
        /// </summary>
        /// <param name="addcfg">Add-ons config file</param>
        /// <param name="retList">List of all simobject folders</param>
        private void AddPathsFromAddonCfg(AddOnConfig addcfg, List<string> retList)
        {
            // An add-on file that is null, unnamed or missing adds nothing.
            if (addcfg != null && addcfg.filename != null && File.Exists(addcfg.filename))
            {
                // The file is re-read on every call, so changes to it take effect on the next
                // call.
                addcfg.ReadData();
                foreach (AddonPackage pkg in addcfg.packages)
                {
                    // Packages that are not marked active are left out.
                    if (!pkg.Active)
                        continue;

                    string a = null;
                    // The type test is a case-insensitive substring match. An Entry path is
                    // resolved against SimDirectory and added without checking that it exists.
                    if (pkg.type.ToLower().Contains("Entry".ToLower()))
                    {
                        a = pkg.Path;
                        if (!Path.IsPathRooted(a))
                            a = Path.Combine(SimDirectory, a);
                        retList.Add(a);

                    }

                    //Packages have an add-on.xml file in their path
                    if (pkg.type.ToLower().Contains("Package".ToLower()))
                    {
                        // The component paths of a Package are resolved against the package's own
                        // folder, not against the sim directory. A type that contains both "Entry"
                        // and "Package" goes through both branches.
                        string addonXml = Path.Combine(pkg.Path, "add-on.xml");
                        if (File.Exists(addonXml) == true)
                        {
                            // The add-on.xml file is mapped onto AddOnXml; malformed XML makes
                            // Deserialize throw, and the exception leaves this method.
                            XmlSerializer serializer = new XmlSerializer(typeof(AddOnXml));
                            using (StreamReader reader = new StreamReader(addonXml))
                            {
                                AddOnXml addOn = (AddOnXml)serializer.Deserialize(reader);


                                foreach (AddonComponent ac in addOn.components)
                                {
                                    // Unlike the package type test, the category must equal
                                    // "simobjects" in full, with case ignored.
                                    if (ac.Category.ToLower().Equals("simobjects"))
                                    {

                                        a = ac.Path;
                                        if (!Path.IsPathRooted(a))
                                            a = Path.Combine(pkg.Path, a);
                                        retList.Add(a);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries to determine the format of the text file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Encoding GetEncoding(string filename)
        {
            // A missing file gets Encoding.Default, the same result as a file with no recognised
            // mark.
            if (!File.Exists(filename))
                return Encoding.Default;

            // Read the BOM
            var bom = new byte[4];

            // Up to four bytes are read. Any bytes not filled stay zero, so a two-byte file
            // holding FF FE is still detected as UTF-16LE.
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }


            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe)                   return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff)                   return Encoding.BigEndianUnicode; //UTF-16BE
            // The arguments mean big-endian byte order and a byte-order mark.
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return new UTF32Encoding(true, true); //UTF-32BE

            // Without a recognised mark, the platform's default encoding is used.
            return Encoding.Default;
        }
    }

    /// <summary>
    /// The simulator's own config file (fsx.cfg, Prepar3D.cfg), read as [Section] headers, each
    /// with the lines below it.
    /// </summary>
    public class ConfigFile
    {
        /// <summary>
        /// Simulator checks this name and the file's existence before it calls ReadData.
        /// </summary>
        public string fileName;

        /// <summary>
        /// Empty until the first ReadData, so GetSection returns null before the file is read.
        /// </summary>
        private List<CfgSection> sections = new List<CfgSection>();

        public ConfigFile(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Reads the whole file again; empty lines are dropped by CfgSection.
        /// </summary>
        public void ReadData()
        {
            sections = new List<CfgSection>();
            // With byte-order-mark detection switched on, a mark in the file overrides
            // Encoding.Default.
            using (StreamReader reader = new StreamReader(fileName, Encoding.Default, true))
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    // A header that ends the inner loop is already held and must not be skipped.
                    bool readNext = true;
                    // Lines before the first header are skipped. A header may have leading spaces,
                    // and it is stored trimmed.
                    if (line.Trim().StartsWith("["))
                    {
                        CfgSection section = new CfgSection(line.Trim());
                        // Lines are consumed until AddLine returns false or the file ends. At that
                        // point line holds the rejected line, or null, and the outer loop looks at
                        // it next.
                        while ((line = reader.ReadLine()) != null && section.AddLine(line))
                        {
                        }
                        sections.Add(section);
                        // When line is null here, the outer loop's condition ends reading.
                        readNext = false;
                    }
                    if (readNext)
                        line = reader.ReadLine();
                }
            }
        }

        /// <summary>
        /// First section whose header starts with the given name, brackets included, e.g.
        /// "[Main]"; case-insensitive. Null when there is none.
        /// </summary>
        public CfgSection GetSection(string sectionName)
        {
            foreach (CfgSection section in sections)
            {
                // Both sides are lower-cased and compared as a prefix, so "[main]" finds "[Main]".
                // The brackets must be passed, because the stored titles keep them.
                if (section.title.ToLower().StartsWith(sectionName.ToLower()))
                    return section;
            }
            return null;
        }
    }
}
