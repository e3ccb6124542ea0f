using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat;

/// <summary>
/// The completion options of a workflow agent, read from its YAML (<see cref="Workflows.WorkflowAgent"/>) and
/// handed to <see cref="IChatClient"/>. A value left null leaves the service's default in place.
/// </summary>
internal sealed record ChatOptions
{
    public string Model { get; set; }

    public string FallbackModel { get; set; }

    public string Provider { get; set; }

    public float? Temperature { get; set; }

    public float? FrequencyPenalty { get; set; }

    public float? PresencePenalty { get; set; }

    public string ReasoningEffort { get; set; }

    public int? MaxTokens { get; set; }

    /// <summary>
    /// The tools the model may call; a sub-agent runs the calls.
    /// </summary>
    public List<ChatTool> Tools { get; set; }
}
