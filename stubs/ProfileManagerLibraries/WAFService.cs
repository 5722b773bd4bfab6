// Stand-in for ServiceClient.WAFService, the settings service's client (the service can't be had here).
// It does the service's work in-process, on files. An exported .nvd file is, for it, a JSON document:
//   { "DBVersion": "10", "Users": [ { "Id", "Name", "Domain" } ],
//     "Presets": [ { "Id", "Name", "Owner", "Data", "IsVendor", "IsProfile", "IsPublic", "LastSave" } ] }
// The current settings of an OEM id are a file of the same form, CurrentSettings/<OEM id>.nvd beside
// the program; no file there means no presets.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace ServiceClient.WAFService
{
    public class Preset
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid Owner { get; set; }
        public string Data { get; set; }
        public bool IsVendor { get; set; }
        public bool IsProfile { get; set; }
        public long LastSave { get; set; }
    }

    public class User
    {
        public string Name { get; set; }
        public string Domain { get; set; }
    }

    public interface WAFServiceContract
    {
        string GetDBVersionCustomPath(string path);
        Collection<Preset> GetAllPublicProfilesCustomPath(string path);
        Collection<Preset> GetAllPublicPresetsCustomPath(string path);
        Collection<Preset> GetAllPrivatePresetsCustomPath(string path, Guid userId);
        User GetUserCustomPath(Guid userId, string path);
        long GetLastSaveDateCustomPath(Guid presetId, string path);
        Preset GetPreset(Guid presetId, string oemId);
        long GetLastSaveDate(Guid presetId, string oemId);
    }

    public class WAFServiceContractClient : WAFServiceContract
    {
        private class StoredUser : User
        {
            public Guid Id { get; set; }
        }

        private class StoredPreset : Preset
        {
            public bool IsPublic { get; set; }
        }

        private class Database
        {
            public string DBVersion { get; set; }
            public List<StoredUser> Users { get; set; } = new List<StoredUser>();
            public List<StoredPreset> Presets { get; set; } = new List<StoredPreset>();
        }

        /// <summary>
        /// The endpoint names the real service; the files are read in-process either way.
        /// </summary>
        public WAFServiceContractClient(string endpointConfigurationName)
        {
        }

        public WAFServiceContractClient(string endpointConfigurationName, string remoteAddress)
        {
        }

        private static Database Read(string path)
        {
            return JsonSerializer.Deserialize<Database>(File.ReadAllText(path));
        }

        private static Database Current(string oemId)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "CurrentSettings", oemId + ".nvd");
            return File.Exists(path) ? Read(path) : new Database();
        }

        private static Collection<Preset> Select(string path, Func<StoredPreset, bool> match)
        {
            return new Collection<Preset>(Read(path).Presets.Where(match).ToList<Preset>());
        }

        public string GetDBVersionCustomPath(string path)
        {
            return Read(path).DBVersion;
        }

        public Collection<Preset> GetAllPublicProfilesCustomPath(string path)
        {
            return Select(path, preset => preset.IsPublic && preset.IsProfile);
        }

        public Collection<Preset> GetAllPublicPresetsCustomPath(string path)
        {
            return Select(path, preset => preset.IsPublic && !preset.IsProfile);
        }

        /// <summary>
        /// Guid.Empty gives every user's private presets.
        /// </summary>
        public Collection<Preset> GetAllPrivatePresetsCustomPath(string path, Guid userId)
        {
            return Select(path, preset => !preset.IsPublic && (userId == Guid.Empty || preset.Owner == userId));
        }

        public User GetUserCustomPath(Guid userId, string path)
        {
            return Read(path).Users.FirstOrDefault(user => user.Id == userId);
        }

        public long GetLastSaveDateCustomPath(Guid presetId, string path)
        {
            return Read(path).Presets.First(preset => preset.Id == presetId).LastSave;
        }

        /// <summary>
        /// Null when the current settings hold no such preset.
        /// </summary>
        public Preset GetPreset(Guid presetId, string oemId)
        {
            return Current(oemId).Presets.FirstOrDefault(preset => preset.Id == presetId);
        }

        public long GetLastSaveDate(Guid presetId, string oemId)
        {
            return GetPreset(presetId, oemId).LastSave;
        }
    }
}
