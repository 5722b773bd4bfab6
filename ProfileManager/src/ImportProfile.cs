using System;

namespace ProfileManager
{
    /// <summary>
    /// One profile or preset of an import file, as the import window lists it.
    /// </summary>
    public class ImportProfile
    {
        public bool ToBeImported { get; set; }
        public string ProfileName { get; set; }
        public bool IsPublic { get; set; }
        public bool IsProfile { get; set; }
        public Guid ID { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string Domain { get; set; }
        public string Data { get; set; }
        public bool IsVendor { get; set; }
        public long LastSave { get; set; }
        /// <summary>
        /// None for an entry of an .nve file, which is not compared with the current settings.
        /// </summary>
        public Status? Status { get; set; }
    }

    public class SubGroupData
    {
    }
}
