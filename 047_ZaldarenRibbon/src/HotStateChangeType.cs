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

    // Other names the callers give the hot change that the pointer makes (WidgetBase.OnMouseMove).
    MouseEnter = GotHot,
    Activates = GotHot,
}
