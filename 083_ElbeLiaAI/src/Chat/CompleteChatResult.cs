namespace ElbeLia.AI.Chat;

/// <summary>
/// The result of an agent turn, describing how the chat was handled.
/// </summary>
internal sealed class CompleteChatResult
{
    /// <summary>
    /// The name of the AI agency that handled the chat.
    /// </summary>
    public string? Agency { get; init; }

    /// <summary>
    /// The name (id) of the starting agent that initially processed the chat.
    /// </summary>
    public string? StartingAgent { get; init; }

    /// <summary>
    /// The name (id) of the ending agent that produced the final message of the chat.
    /// </summary>
    public string? EndingAgent { get; init; }

    /// <summary>
    /// Whether a triage agent took part in handling the chat.
    /// </summary>
    public bool Triaged { get; init; }

    /// <summary>
    /// The number of tools the agent called during the turn.
    /// </summary>
    public int ToolCallCount { get; init; }

    /// <summary>
    /// A mode the agent requests to switch to. Null when the agent stays in the current mode.
    /// </summary>
    public string? SwitchToModeId { get; init; }

    /// <summary>
    /// A follow-up question the agent wants to pose. Null when there is none.
    /// </summary>
    public string? FollowUpUserPrompt { get; init; }
}
