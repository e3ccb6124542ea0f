namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Outcome shown for one item in a grouped tool result UI.
/// Success uses the default green check, Warning uses an orange triangle, and Failure uses a red X.
/// </summary>
internal enum GroupedResultDisplayStatus
{
    /// <summary>
    /// Maps to the icons: Success to a green check, Warning to an orange triangle, Failure to a red
    /// X.
    /// </summary>
    Success,
    Warning,
    Failure
}
