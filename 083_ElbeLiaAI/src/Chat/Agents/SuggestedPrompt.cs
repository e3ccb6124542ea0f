/*
 * Parses a suggested prompt and flags it as new when it begins with the [NEW] marker in any letter
 * case.
 */
using System;

namespace ElbeLia.AI.Chat.Agents;

internal sealed class SuggestedPrompt
{
    private const string NewPromptPrefix = "[NEW]";

    public SuggestedPrompt(string prompt)
    {
        IsNew = prompt.StartsWith(NewPromptPrefix, StringComparison.InvariantCultureIgnoreCase);
        if (IsNew)
            prompt = prompt.Substring(NewPromptPrefix.Length);

        // Trim runs after the marker is removed, so "[new]  Summarize " becomes "Summarize".
        Prompt = prompt.Trim();
    }

    public string Prompt { get; }

    public bool IsNew { get; }
}
