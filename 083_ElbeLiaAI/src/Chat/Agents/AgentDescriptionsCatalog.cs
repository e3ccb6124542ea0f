/*
 * Groups agent descriptions for the current mode, the normal mode and any other modes behind
 * read-only properties.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Agents;

internal sealed class AgentDescriptionsCatalog
{
    public AgentDescriptionsCatalog(
        string currentModeId,
        string currentMode,
        List<AgentDescription> agents,
        ModeAgentDescriptions normalMode,
        List<ModeAgentDescriptions> otherModes)
    {
        CurrentModeId = currentModeId;
        CurrentMode = currentMode;
        // Null lists are replaced with empty ones, so readers can iterate Agents and OtherModes
        // without null checks; NormalMode is stored as given.
        Agents = agents ?? [];
        NormalMode = normalMode;
        OtherModes = otherModes ?? [];
    }

    public string CurrentModeId { get; }

    public string CurrentMode { get; }

    public List<AgentDescription> Agents { get; }

    public ModeAgentDescriptions NormalMode { get; }

    public List<ModeAgentDescriptions> OtherModes { get; }
}
