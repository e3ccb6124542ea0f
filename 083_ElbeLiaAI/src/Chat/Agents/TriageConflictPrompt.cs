/*
 * Conflict prompt text for the listed agents, with an optional ordering weight.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Agents;

internal sealed class TriageConflictPrompt
{
    public List<string> Agents { get; set; } = [];

    public int? Weight { get; set; }

    public string? Text { get; set; }
}
