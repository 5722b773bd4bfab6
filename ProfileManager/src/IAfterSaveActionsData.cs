/*
 * Declares what an after-save-actions consumer asks of its host: the current profile, the presets
 * of a component, the edition, the restrictions and new presets for a semantic path, object
 * requests, and subgroup data keyed by string.
 */
using ServiceClient.WAFService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ProfileManager
{
    public interface IAfterSaveActionsData
    {
        WAFramework.Preset GetCurrentProfile();
        Collection<WAFramework.Preset> GetPresetsForComponent(Guid guid);
        NovaPDFUtils.NovaUtil.EditionType GetEdition();
        Dictionary<string, WAFramework.AtomBehavior> GetRestrictions(string semanticPath);
        void SendObjectRequest(Guid component, WAFramework.Preset preset, bool createNew, string semanticPath);
        WAFramework.Preset RequestNewContextualPreset(string semanticPath);
        Dictionary<string, SubGroupData> GetChildrenData();
    }
}
