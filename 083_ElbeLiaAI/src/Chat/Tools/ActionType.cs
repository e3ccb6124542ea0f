namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// High-level action type for grouped tool results, used to select header labels (e.g. Updated vs Created).
/// </summary>
internal enum ActionType
{
    /// <summary>
    /// Picks the header wording for a grouped result, for example Created for Creating and Updated
    /// for Modifying.
    /// </summary>
    Animating,
    Creating,
    Modifying,
    Reading
}
