/*
 * Holds the .flt file as a list of lines, read in the constructor and written back whole by Save,
 * so only the lines that SetValue or RemoveSection touch change. A section runs from its header to
 * the next line starting with "[" after leading spaces, and lookups use the first matching header
 * and the first matching key in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// A flight saved as text (.flt): "[Section]" lines followed by "key=value" lines.
    /// </summary>
    public class SavedSimText : SavedSim
    {
        private List<string> lines;

        public SavedSimText(string path) : base(path)
        {
            lines = new List<string>(File.ReadAllLines(path));
            ReadValues();
        }

        private static bool IsSectionLine(string line)
        {
            return line.TrimStart().StartsWith("[");
        }

        private int FindSection(string section)
        {
            string header = "[" + section + "]";
            // Headers are compared trimmed, so indented headers or ones with trailing spaces still
            // match.
            return lines.FindIndex(l => l.Trim().Equals(header, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The index after the last line of the section that starts at sectionIndex.
        /// </summary>
        private int SectionEnd(int sectionIndex)
        {
            int end = sectionIndex + 1;
            while (end < lines.Count && !IsSectionLine(lines[end]))
                end++;
            return end;
        }

        private int FindKey(int sectionIndex, string key)
        {
            int end = SectionEnd(sectionIndex);
            for (int i = sectionIndex + 1; i < end; i++)
            {
                int eq = lines[i].IndexOf('=');
                // eq > 0 skips lines without '=' and lines starting with it; the key is the
                // trimmed text before the first '='.
                if (eq > 0 && lines[i].Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        protected override string GetValue(string section, string key)
        {
            int s = FindSection(section);
            int k = s < 0 ? -1 : FindKey(s, key);
            // Everything after the first '=' is the value, so a value may itself contain '='.
            return k < 0 ? null : lines[k].Substring(lines[k].IndexOf('=') + 1).Trim();
        }

        protected override void SetValue(string section, string key, string value)
        {
            int s = FindSection(section);
            if (s < 0)
            {
                // A missing section is appended at the end, after a blank separator line unless
                // the file already ends with one.
                if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0)
                    lines.Add("");
                lines.Add("[" + section + "]");
                s = lines.Count - 1;
            }
            int k = FindKey(s, key);
            if (k >= 0)
            {
                // Only the value changes; the key text and its spacing up to the '=' stay as
                // written.
                lines[k] = lines[k].Substring(0, lines[k].IndexOf('=') + 1) + value;
            }
            else
            {
                // New keys go after the last non-empty line of the section.
                int end = SectionEnd(s);
                // Header at 5, "a=1" at 6, blank at 7, next header at 8: SectionEnd gives 8, the
                // loop steps back to 7, and the key is inserted at 7.
                while (end > s + 1 && lines[end - 1].Trim().Length == 0)
                    end--;
                lines.Insert(end, key + "=" + value);
            }
        }

        protected override void RemoveSection(string section)
        {
            int s = FindSection(section);
            // Removes the header through the line before the next header, trailing blank lines
            // included.
            if (s >= 0)
                lines.RemoveRange(s, SectionEnd(s) - s);
        }

        protected override void Save()
        {
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }
    }
}
