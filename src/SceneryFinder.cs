using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Finds the simulator from the registry and reads its scenery library: the areas of
    /// scenery.cfg and the scenery components of the add-on packages listed in add-ons.cfg.
    /// </summary>
    public class SceneryFinder
    {
        /// <summary>
        /// Scenery areas, lowest layer first, so the last one has the highest priority.
        /// </summary>
        public List<SceneryElement> sections = new List<SceneryElement>();
        public string PathToSimulator;
        public Simulator mySim;

        /// <summary>
        /// The install folder is the registry value that Definitions.GetAppPath reads; the config
        /// files are in the simulator's folders under roaming AppData and ProgramData.
        /// </summary>
        public SceneryFinder()
        {
            PathToSimulator = Convert.ToString(Registry.GetValue(Definitions.APPREGPATH, Definitions.APPREGKEY, "")).Replace("\0", "");
            string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin", "Prepar3D v5");
            string programData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin", "Prepar3D v5");
            mySim = new Simulator(SIMULATOR.P3D_V5, PathToSimulator, programData, appData, Path.Combine(appData, "Prepar3D.cfg"));
        }

        /// <summary>
        /// Fills sections from scenery.cfg, then from the user's and the shared add-ons.cfg.
        /// Add-on components without a layer of their own go above every scenery.cfg area.
        /// </summary>
        public void ReadSceneryCfgs()
        {
            sections.Clear();
            ReadSceneryCfg(Path.Combine(mySim.ProgramDataFolder, "scenery.cfg"));

            int topLayer = 0;
            foreach (SceneryElement se in sections)
                topLayer = Math.Max(topLayer, se.Layer + 1);

            ReadAddonsCfg(Path.Combine(mySim.AppDataRoamingFolder, "add-ons.cfg"), topLayer);
            ReadAddonsCfg(Path.Combine(mySim.ProgramDataFolder, "add-ons.cfg"), topLayer);
            sections.Sort();
        }

        /// <summary>
        /// Each [Area.NNN] section becomes one SceneryElement; other sections are skipped.
        /// </summary>
        private void ReadSceneryCfg(string file)
        {
            if (!File.Exists(file)) return;
            using (StreamReader reader = new StreamReader(file, mySim.GetEncoding(file), true))
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    if (line.Trim().ToLower().StartsWith("[area"))
                    {
                        SceneryElement se = new SceneryElement(PARENT.SCENERYCFG, line.Trim());
                        // Stops on the next header, which the outer loop then reads.
                        while ((line = reader.ReadLine()) != null && se.AddLine(line))
                        {
                        }
                        sections.Add(se);
                    }
                    else
                    {
                        line = reader.ReadLine();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the "Scenery" components of every package with an add-on.xml. Their Local is the
        /// component path, which is relative to the package folder unless rooted.
        /// </summary>
        private void ReadAddonsCfg(string file, int topLayer)
        {
            if (!File.Exists(file)) return;
            AddOnConfig addons = new AddOnConfig(file, mySim.GetEncoding(file));
            addons.ReadData();
            for (int i = 0; i < addons.packages.Count; i++)
            {
                AddonPackage pkg = addons.packages[i];
                string addonXml = Path.Combine(pkg.Path, "add-on.xml");
                if (!pkg.type.ToLower().Contains("package") || !File.Exists(addonXml))
                    continue;

                XmlSerializer serializer = new XmlSerializer(typeof(AddOnXml));
                using (StreamReader reader = new StreamReader(addonXml))
                {
                    pkg.addonXml = (AddOnXml)serializer.Deserialize(reader);
                }
                pkg.index = i;
                if (pkg.addonXml.components == null) continue;

                for (int c = 0; c < pkg.addonXml.components.Count; c++)
                {
                    AddonComponent ac = pkg.addonXml.components[c];
                    if (ac.Category == null || !ac.Category.ToLower().Equals("scenery"))
                        continue;

                    ac.index = c;
                    SceneryElement se = new SceneryElement(PARENT.ADDONXML, pkg.name);
                    se.packageRef = pkg;
                    se.componentRef = ac;
                    se.Title = ac.Name ?? pkg.addonXml.addonName ?? pkg.name;
                    se.Local = ac.Path;
                    se.Active = pkg.Active;
                    int layer;
                    se.Layer = int.TryParse(ac.Layer, out layer) ? layer : topLayer;
                    sections.Add(se);
                }
            }
        }
    }
}
