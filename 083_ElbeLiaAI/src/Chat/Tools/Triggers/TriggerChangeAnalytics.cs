namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Holds additional analytics metadata about trigger tool change operations.
/// </summary>
internal sealed record TriggerChangeAnalytics(
    string? ChangeType,
    string? TriggerAction,
    string? TriggerEvent);
