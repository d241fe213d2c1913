/*
 * Finds the configuration file beside a given aircraft file, parses it into bracketed sections of
 * raw lines and reads the cruise speed from its Reference Speeds section. The constructor drives
 * the whole flow. ReadCfg chooses aircraft.cfg, or sim.cfg when that is missing, and ReadData
 * fills the sections list with CfgSection objects. GetSection and CfgSection.GetValue then look
 * values up by case-insensitive prefix, so lookups only see what ReadData has already stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace WhereAreMyAircraft.Configfiles
{
    public class AircraftCfg
    {
        List<CfgSection> sections = new List<CfgSection>();
        /// <summary>
        /// Set to -1 once a config file is read, then replaced by the parsed cruise_speed if
        /// parsing works; if neither file exists it keeps its default of 0.
        /// </summary>
        public double CruiseSpeed;

        public AircraftCfg(String airfile)
        {
            ReadCfg(airfile);
        }

        private void ReadCfg(String airfile)
        {
            DirectoryInfo directory = new FileInfo(airfile).Directory;

            String cfgFile = Path.Combine(directory.FullName, "aircraft.cfg");
            if (!File.Exists(cfgFile))
            {
                cfgFile = Path.Combine(directory.FullName, "sim.cfg");
                if (!File.Exists(cfgFile))
                    return;
            }

            StreamReader reader = new StreamReader(cfgFile, Encoding.Default, true);
            ReadData(reader);
            reader.Close();

            CruiseSpeed = -1;

            CfgSection refSpeeds = GetSection("Reference Speeds");
            if (refSpeeds != null)
            {
                String el = refSpeeds.GetValue("cruise_speed");
                try
                {
                    // A missing key passes null here; any parse failure is swallowed, leaving -1.
                    CruiseSpeed = double.Parse(el, Definitions.Instance.numberFormat);
                }
                catch { }
            }
        }

        /// <summary>
        /// Lines before the first bracketed header are skipped. Each header starts a section that
        /// collects lines until the next header or the end of the file. When a header closes a
        /// section, readNext is cleared so that same line is handled as the next header instead of
        /// being skipped.
        /// </summary>
        private void ReadData(StreamReader reader)
        {
            String line = reader.ReadLine();
            while (line != null)
            {
                bool readNext = true;

                if (line != null && line.Trim().StartsWith("["))
                {
                    CfgSection section = new CfgSection(line);
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (!section.AddLine(line))
                        {
                            sections.Add(section);
                            readNext = false;
                            break;
                        }
                    }

                    if (line == null)
                    {
                        sections.Add(section);
                    }
                }

                if (readNext)
                    line = reader.ReadLine();
            }
        }

        private CfgSection GetSection(String sectionName)
        {
            foreach (CfgSection section in sections)
            {
                // The prefix test lets a title such as "[reference speeds] ; note" still match,
                // and the first match in file order wins.
                if (section.title.ToLower().StartsWith(("[" + sectionName + "]").ToLower()))
                    return section;
            }

            return null;
        }
    }

    public class CfgSection
    {
        public String title;
        public List<String> body = new List<String>();

        public CfgSection(String line)
        {
            if (line != null)
            {
                this.title = line;
            }
        }

        /// <summary>
        /// Returns false at end of input or on a header line, which tells ReadData the section is
        /// finished; blank lines return true but are not stored.
        /// </summary>
        public bool AddLine(String line)
        {
            if (line == null || line.Trim().StartsWith("["))
                return false;

            if (line.Trim().Length > 0)
                body.Add(line);

            return true;
        }

        /// <summary>
        /// Strips quotes and cuts from the first / or ; unless it is at position 0. It then returns
        /// the text between the first and second = on the first line whose key starts with the
        /// given key, ignoring case. For example, cruise_speed = 250 // knots yields 250.
        /// </summary>
        public String GetValue(String key)
        {
            foreach (String line in body)
            {
                String l = line.Trim().Replace("\"", "");
                int idx = l.IndexOf("/");
                if (idx > 0)
                    l = l.Substring(0, idx).Trim();

                idx = l.IndexOf(";");
                if (idx > 0)
                    l = l.Substring(0, idx).Trim();

                String[] bod = l.Split('=');
                if (bod.Length > 1)
                {
                    if (bod[0].Trim().ToLower().StartsWith(key.ToLower()))
                        return bod[1] == null ? null : bod[1].Trim();
                }
            }

            return null;
        }
    }
}
