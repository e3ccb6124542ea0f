namespace ElbeLia.AI.Chat;

/// <summary>
/// The chat's opening text: the welcome message, and the message about the experimental agents
/// (empty when there are none).
/// </summary>
internal sealed class ChatInitialMessage
{
    public string WelcomeMessage { get; init; } = string.Empty;

    public string ExperimentalAgentsMessage { get; init; } = string.Empty;
}
