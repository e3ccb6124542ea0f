namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// Product and environment facts injected into every documentation search turn.
/// The <see cref="AiAssistant"/> node applies to the entire session and must not be phrased as conditional.
/// </summary>
internal sealed class AssistantEnvironmentContext
{
    public string? ProductName { get; init; }
    public string? Version { get; init; }
    public string? AssemblyVersion { get; init; }
    /// <summary>
    /// Always built with SessionActive true, so the model must treat assistant access as given and
    /// never as conditional.
    /// </summary>
    public AiAssistantEnvironmentContext? AiAssistant { get; init; }
    public string? UiLanguage { get; init; }
    public string? UpdateChannel { get; init; }
    public bool ExperimentalAiChatFeatures { get; init; }
    public bool LocalizationEnabled { get; init; }
}
