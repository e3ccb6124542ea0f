namespace ElbeLia.AI.Chat;

/// <summary>
/// Holds the last assistant turn's deferrable tool calls (parsed args + owning request snapshot) so a later
/// <see cref="ElbeLia.AI.Chat.Tools.ExecuteDeferredTool"/> can execute one on the original agent.
/// </summary>
internal interface IDeferredToolCallRegistry
{
    /// <summary>
    /// Returns the id that TryGet later looks the call up by.
    /// </summary>
    string Register(DeferredToolCall call);
    bool TryGet(string id, out DeferredToolCall call);
    /// <summary>
    /// Drops every registered call. Ids returned before this stop resolving.
    /// </summary>
    void Clear();
}
