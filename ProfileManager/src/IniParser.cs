using System.Collections.Generic;
using System.IO;

namespace ProfileManager
{
    /// <summary>
    /// Reads an INI file (a .nve export): every value by section and key, and the [Profiles] section's
    /// entries, name=1 for a public profile and name=0 for a private one.
    /// </summary>
    public class IniParser
    {
        public struct SectionPair
        {
            public string Section;
            public string Key;
        }

        public Dictionary<SectionPair, string> keyPairs = new Dictionary<SectionPair, string>();
        public Dictionary<string, bool> profiles = new Dictionary<string, bool>();

        public IniParser(string path)
        {
            string section = null;

            foreach (string text in File.ReadAllLines(path))
            {
                string line = text.Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                    continue;
                }

                int separator = line.IndexOf('=');
                if (line.StartsWith(";") || separator < 0)
                    continue;

                SectionPair pair = new SectionPair { Section = section, Key = line.Substring(0, separator).Trim() };
                string value = line.Substring(separator + 1).Trim();
                keyPairs[pair] = value;

                if (section == "Profiles")
                    profiles[pair.Key] = value == "1";
            }
        }
    }
}
