namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// Provides descriptive facts about the current environment and assistant state,
/// including the result of any current AI Gateway configuration validation.
/// </summary>
internal interface IAssistantEnvironmentContextProvider
{
    /// <summary>
    /// A snapshot of the environment and assistant state, including the AI Gateway validation
    /// result.
    /// </summary>
    AssistantEnvironmentContext GetContext();

    /// <summary>
    /// The same facts rendered as text for a system message.
    /// </summary>
    string BuildSystemMessage();
}
