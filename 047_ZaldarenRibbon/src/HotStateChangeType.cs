namespace Zaldaren.Ribbon;

/// <summary>
/// What caused a widget's hot state to change.
/// </summary>
public enum HotStateChangeType
{
    None,
    Unknown,
    Hot,
    GotHot,
    Keyboard,
}
