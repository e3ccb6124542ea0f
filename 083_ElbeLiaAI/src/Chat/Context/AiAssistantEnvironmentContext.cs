namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// AI Assistant capability for the current session. The user is always in a session
/// when these facts are injected; never infer whether assistant access is available from error messages.
/// </summary>
internal sealed class AiAssistantEnvironmentContext
{
    /// <summary>Whether the user's plan includes AI Assistant (<c>Features.AiAssistantSubscription</c>).</summary>
    public bool SubscriptionActive { get; init; }

    /// <summary>
    /// The user is in an active AI Assistant session. Always <see langword="true"/> when this context
    /// is built — do not ask the user whether assistant access is enabled; if features are missing, they upgrade their plan.
    /// </summary>
    public bool SessionActive { get; init; }
}
