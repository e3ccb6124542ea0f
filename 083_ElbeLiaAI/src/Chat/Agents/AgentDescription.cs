/*
 * Holds an agent's display name and description with optional suggested prompts; HasNewFeatures is
 * true when any prompt is flagged as new.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Agents;

internal sealed class AgentDescription
{
    public AgentDescription(string name, string description)
    {
        Name = name;
        Description = description;
    }

    public string Name { get; }

    public string Description { get; }

    public bool HasNewFeatures => SuggestedPrompts?.Find(p => p.IsNew) != null;

    public List<SuggestedPrompt>? SuggestedPrompts { get; set; }
}
