namespace Zaldaren.Ribbon;

/// <summary>
/// How a popup appears.
/// </summary>
public enum PopupAnimation
{
    None,
    System,
    Fade,
    Slide,
    SlideUp,
    SystemDefault,
}
