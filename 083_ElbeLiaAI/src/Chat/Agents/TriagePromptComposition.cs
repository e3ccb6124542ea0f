/*
 * Helpers for ordering and labelling triage prompt supplements. A missing weight counts as 100,
 * and NormalizeDefaultWeights turns any explicit 100 back into null so both forms read the same.
 */
using System;

namespace ElbeLia.AI.Chat.Agents;

internal static class TriagePromptComposition
{
    internal const int DefaultWeight = 100;
    internal const int AgentTriagePromptSupplementKind = 0;
    internal const int ConflictPromptSupplementKind = 1;

    internal static int GetEffectiveWeight(int? weight)
    {
        return weight ?? DefaultWeight;
    }

    /// <summary>
    /// Returns the first line that, once trimmed, starts with ** and has another ** after it; for
    /// example, "  **Routing** rules" yields "**Routing** rules". Returns empty when no line
    /// qualifies.
    /// </summary>
    internal static string GetPrimaryHeaderLine(string text)
    {
        var lines = text.Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
        foreach (var line in lines)
        {
            var trimmedLine = line.Trim();
            if (!trimmedLine.StartsWith("**", StringComparison.Ordinal) ||
                trimmedLine.IndexOf("**", 2, StringComparison.Ordinal) < 0)
            {
                continue;
            }

            return trimmedLine;
        }

        return string.Empty;
    }

    internal static void NormalizeDefaultWeights(Agency agency)
    {
        // Either list may be null, and null entries inside them are skipped.
        if (agency?.TriageConflictPrompts != null)
        {
            foreach (var conflictPrompt in agency.TriageConflictPrompts)
            {
                if (conflictPrompt != null && conflictPrompt.Weight == DefaultWeight)
                    conflictPrompt.Weight = null;
            }
        }

        if (agency?.Agents == null)
            return;

        foreach (var agent in agency.Agents)
        {
            if (agent != null && agent.AgentTriagePromptWeight == DefaultWeight)
                agent.AgentTriagePromptWeight = null;
        }
    }
}
