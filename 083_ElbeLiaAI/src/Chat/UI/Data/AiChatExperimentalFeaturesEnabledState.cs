/*
 * Wraps the workspace-wide experimental-features flag and maps it to the agency name
 * "experimental" or "stable". ToggleState flips the flag and then raises EnabledStateChanged so
 * listeners re-read both properties; changes made to the workspace flag elsewhere raise no event
 * here.
 */
using Zaldaren.Design;
using System;

namespace ElbeLia.AI.Chat.UI.Data;

public sealed class AiChatExperimentalFeaturesEnabledState : IAiChatExperimentalFeaturesEnabledState
{
    public const string StableAgencyName = "stable";
    public const string ExperimentalAgencyName = "experimental";
    
    public bool IsEnabled => Workspace.IsAiChatExperimentalFeaturesEnabled;

    public string SelectedAgencyName => (this.IsEnabled ? ExperimentalAgencyName : StableAgencyName);

    public event EventHandler? EnabledStateChanged;

    public void ToggleState()
    {
        Workspace.IsAiChatExperimentalFeaturesEnabled = !Workspace.IsAiChatExperimentalFeaturesEnabled;
        this.EnabledStateChanged?.Invoke(this, EventArgs.Empty);
    }
}
