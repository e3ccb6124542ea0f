/*
 * Groups the agent descriptions available in one mode under that mode's id and name; a null agent
 * list becomes empty.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Agents;

internal sealed class ModeAgentDescriptions
{
    public ModeAgentDescriptions(string modeId, string mode, List<AgentDescription> agents)
    {
        ModeId = modeId;
        Mode = mode;
        Agents = agents ?? [];
    }

    public string ModeId { get; }

    public string Mode { get; }

    public List<AgentDescription> Agents { get; }
}
