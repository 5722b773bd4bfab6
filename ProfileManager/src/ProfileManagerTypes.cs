/*
 * Shared types for the profile manager: a struct pairing an email preset with its semantic path,
 * creator and a preset to delete, and enums for sort order, language scope, change status and
 * version.
 */
using System;
using WAFramework;
using ServiceClient.WAFService;

namespace ProfileManager
{
    public struct NewEmailData
    {
        /// <summary>
        /// Fully qualified because WAFramework also declares a Preset type, so a bare name would be
        /// ambiguous.
        /// </summary>
        public ServiceClient.WAFService.Preset EmailPreset;
        public string Semantic;
        public PresetCreator Creator;
        public ServiceClient.WAFService.Preset DeletePreset;
    }


    #region Enums
    public enum PresetSortType
    {
        Alphabetical,
        LastChanged
    };

    public enum Languages
    {
        All,
        List
    };

    public enum Status
    {
        Newer,
        Older,
        Unchanged,
        New
    }

    public enum Version
    {
        None,
        Version7,
        Version8,
        Version9GdiPlin,
        Version10Universal
    }; 
    #endregion
}
