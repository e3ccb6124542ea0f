using System.Collections.Generic;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Context.Args;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// Agent definition deserialized from an embedded YAML resource and shared through the loader
/// cache, so one instance serves every caller.
/// </summary>
internal sealed class Agent
{
    /// <summary>
    /// Each tool is initialized with this agent's task type and resource type when the agent is
    /// first loaded.
    /// </summary>
    public List<AgentTool> Tools { get; set; } = [];

    public bool IsEnabled { get; set; } = true;

    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Short routing label used by the triage router. Distinct from Description so it can be kept to ~one line.
    /// Falls back to Description when empty.
    /// </summary>
    public string? TriageDescription { get; set; }

    /// <summary>
    /// Inline triage-owned mode narratives keyed by explicit triage mode name.
    /// </summary>
    public string? TriageModes { get; set; }

    /// <summary>
    /// Prompt template to render with this agent's details and append to the triage router system message.
    /// </summary>
    public string? AgentTriagePrompt { get; set; }

    /// <summary>
    /// Ascending render weight for the agent triage prompt supplement.
    /// </summary>
    public int? AgentTriagePromptWeight { get; set; }

    /// <summary>
    /// When true and this agent has a current-mode description, render the concrete triage/mode value after
    /// <see cref="AgentTriagePrompt"/>.
    /// </summary>
    public bool IncludeTriageModeNames { get; set; }

    /// <summary>
    /// When true and this agent has a current-mode description, render "AgentName in ModeName: modeDescription" after
    /// <see cref="AgentTriagePrompt"/>. Temporary opt-in behavior for routing experiments.
    /// </summary>
    public bool IncludeTriageModeAgents { get; set; }

    public string? SuggestedPrompts { get; set; }

    public bool ShouldStreamResponse { get; set; } = true;

    public string? Model { get; set; }

    public string? FallbackModel { get; set; }

    public string? Prompt { get; set; }

    public bool IncludeContext { get; set; }

    public bool IncludeImageAttachments { get; set; } = true;

    /// <summary>
    /// Upper bound on chat messages this agent works with; nothing in this class enforces a range.
    /// </summary>
    public int MaxMessages { get; set; }

    public bool RequireToolCall { get; set; }

    public float? Temperature { get; set; }

    public string? ReasoningEffort { get; set; }

    /// <summary>
    /// Nullable so an agent can leave triage eligibility unset rather than forcing true or false.
    /// </summary>
    public bool? CanTriage { get; set; }

    public StorylineContextArgs? ContextArgs { get; set; }

    public bool LimitTextInContext { get; set; }

    public int TextLimitInContext { get; set; }

    public string? TaskType { get; set; }

    public string? TaskResourceType { get; set; }

    /// <summary>
    /// Comma-separated names of the agents this one may hand off to; blank means any enabled agent.
    /// </summary>
    public string? DelegateToAgentTargets { get; set; }

    /// <summary>
    /// The context provider is accepted but not used here; only the tools are initialized.
    /// </summary>
    internal void Initialize(IContextProvider contextProvider)
    {
        foreach (var tool in Tools)
            tool.Initialize(TaskType, TaskResourceType);
    }

    /// <summary>
    /// Renders as "Name: Description", for example "Writer: Drafts slide text".
    /// </summary>
    public override string ToString()
    {
        return $"{Name}: {Description}";
    }
}
