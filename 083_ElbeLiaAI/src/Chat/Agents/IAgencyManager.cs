using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// Owns the loaded agencies and tracks the current agency and agent. It raises the change events
/// below so listeners can follow switches.
/// </summary>
internal interface IAgencyManager
{
    event EventHandler CurrentAgentChanged;
    event EventHandler ReadyChanged;
    event EventHandler CurrentAgencyChanged;

    List<Agency> Agencies { get; }
    Agency CurrentAgency { get; set; }
    bool IsAgencyManagerReady { get; }
    Agent CurrentAgent { get; set; }
    string PreviousAgentName { get; }
    string DevAgencyDirectory { get; }
    Agent GetKnownAgent(KnownAgent knownAgent);
    /// <summary>
    /// Pass replacedAgencyName when saving under a new name, so the file stored under the old name
    /// can be dealt with.
    /// </summary>
    void SaveDevAgency(Agency agency, string replacedAgencyName = null);
    void DeleteDevAgencyFile(string agencyName);
    void ReloadAgencies();
    
    /// <summary>
    /// Reloads agencies and updates <see cref="CurrentAgency"/> to point at the agency the editor is
    /// aware of — its <see cref="Agency.SourceFilePath"/> wins over name, since a rename would otherwise
    /// send the manager to a renamed agency while the editor still edits the old one. If
    /// <paramref name="agenciesReloaded"/> is <see langword="false"/>, <see cref="Agencies"/> is left
    /// alone and the manager's own instance is swapped out for the editor's.
    /// </summary>
    void SyncCurrentAgencyAfterEditor(Agency agency, bool agenciesReloaded);
    
    /// <summary>
    /// Production agencies only, as opposed to the developer agencies kept in DevAgencyDirectory.
    /// </summary>
    List<Agency> GetProductionAgencies();
    bool UpdateCurrentAgentPrompt(string prompt, bool append);
    Task<Agency> GetInitialAgencyAsync();
    bool IsFeatureEnabled(AgencyFeature feature);
    /// <summary>
    /// Pairs with RestoreCurrentAgentState, which puts back both the agent and the remembered
    /// previous agent name together.
    /// </summary>
    void ClearPreviousAgentName();
    void RestoreCurrentAgentState(Agent agent, string previousAgentName);
}
