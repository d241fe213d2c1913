using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WhereAreMyAircraft.Configfiles;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Collects the liveries of every model in the simulator's SimObjects folders and shows them
    /// in a tree: one node per SimObjects folder, holding "&lt;title&gt; || &lt;aircraft folder&gt;"
    /// leaves.
    /// </summary>
    public class SimObjectFinder
    {
        /// <summary>
        /// Null until the first scan.
        /// </summary>
        public List<Livery> liveryData;

        private TreeView tree;
        private ProgressBar progress;

        public SimObjectFinder(TreeView tree, ProgressBar progress)
        {
            this.tree = tree;
            this.progress = progress;
        }

        /// <summary>
        /// Reads the [fltsim.N] entries of the aircraft.cfg, or else sim.cfg, in each subfolder of
        /// the SimObjects folders: those the simulator's config and add-on files name, plus the
        /// SimObjectsDir setting.
        /// </summary>
        public void Scan()
        {
            Simulator sim = new SceneryFinder().mySim;
            if (!String.IsNullOrEmpty(Definitions.Instance.SimObjectsDir))
                sim.AddLocalSimObjectsPath(Definitions.Instance.SimObjectsDir);
            List<string> paths = new List<string>();
            sim.GetSimObjectsPaths(paths);

            List<DirectoryInfo> aircraftDirs = new List<DirectoryInfo>();
            foreach (string path in paths.Distinct())
            {
                DirectoryInfo di = new DirectoryInfo(path);
                if (di.Exists)
                    aircraftDirs.AddRange(di.GetDirectories());
            }

            liveryData = new List<Livery>();
            progress.Maximum = aircraftDirs.Count;
            progress.Value = 0;
            foreach (DirectoryInfo dir in aircraftDirs)
            {
                string cfgFile = Path.Combine(dir.FullName, "aircraft.cfg");
                if (!File.Exists(cfgFile))
                    cfgFile = Path.Combine(dir.FullName, "sim.cfg");
                if (File.Exists(cfgFile))
                {
                    ConfigFile cfg = new ConfigFile(cfgFile);
                    cfg.ReadData();
                    double cgHeight = 0;
                    CfgSection contact = cfg.GetSection("[contact_points]");
                    if (contact != null)
                        double.TryParse(contact.GetValue("static_cg_height"), NumberStyles.Float, CultureInfo.InvariantCulture, out cgHeight);

                    // The entries are numbered from 0; the first missing number ends the list.
                    CfgSection fltsim;
                    for (int i = 0; (fltsim = cfg.GetSection("[fltsim." + i + "]")) != null; i++)
                    {
                        string title = fltsim.GetValue("title");
                        if (!String.IsNullOrEmpty(title))
                            liveryData.Add(new Livery(dir, title, fltsim.GetValue("model"), fltsim.GetValue("texture"), cgHeight));
                    }
                }
                progress.Value++;
                progress.Refresh();
            }
            ApplyFilter("");
        }

        /// <summary>
        /// Shows the liveries whose node text contains the filter; the caller passes it in lower
        /// case. An empty filter shows all.
        /// </summary>
        public void ApplyFilter(string filter)
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            if (liveryData != null)
            {
                foreach (Livery lvr in liveryData)
                {
                    string text = lvr.title + " || " + lvr.aircraftdir.Name;
                    if (!text.ToLower().Contains(filter))
                        continue;
                    string folder = lvr.aircraftdir.Parent.FullName;
                    TreeNode folderNode = tree.Nodes[folder] ?? tree.Nodes.Add(folder, folder);
                    folderNode.Nodes.Add(text);
                }
            }
            tree.EndUpdate();
        }
    }
}
