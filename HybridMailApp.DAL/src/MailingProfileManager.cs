using HybridMailApp.DAL.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HybridMailApp.DAL
{
    /// <summary>
    /// A profile is one JSON file, named after the profile, in &lt;directory&gt;/&lt;email&gt;/.
    /// </summary>
    public class MailingProfileManager
    {
        // Set by the constructor; the calls that take only an email use it.
        private static string profileDirectory;

        public MailingProfileManager(string email, string directory)
        {
            profileDirectory = directory;
        }

        public static List<MailingProfile> GetProfiles(string email)
        {
            return GetProfiles(profileDirectory, email);
        }

        public static List<MailingProfile> GetProfiles(string directory, string email)
        {
            string folder = Path.Combine(directory, email);

            if (!Directory.Exists(folder))
            {
                return new List<MailingProfile>();
            }

            return Directory.GetFiles(folder, "*.json")
                .Select(file => JsonConvert.DeserializeObject<MailingProfile>(File.ReadAllText(file)))
                .ToList();
        }

        /// <summary>
        /// The user's folder must exist already; MailingOptions creates it.
        /// </summary>
        public static void SaveProfile(MailingProfile profile, string email)
        {
            File.WriteAllText(ProfilePath(profileDirectory, email, profile.Name), JsonConvert.SerializeObject(profile));
        }

        public static bool DeleteProfile(string name, string directory, string email)
        {
            string path = ProfilePath(directory, email, name);

            if (!File.Exists(path))
            {
                return false;
            }

            File.Delete(path);
            return true;
        }

        private static string ProfilePath(string directory, string email, string name)
        {
            return Path.Combine(directory, email, name + ".json");
        }
    }
}
