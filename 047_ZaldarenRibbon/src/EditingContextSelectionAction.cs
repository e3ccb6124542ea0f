namespace Zaldaren.Ribbon;

/// <summary>
/// Whether a ribbon selects an editing context's tabs when the context becomes active.
/// </summary>
public enum EditingContextSelectionAction
{
    None,
    Select,
    SelectFirstTime,
}
