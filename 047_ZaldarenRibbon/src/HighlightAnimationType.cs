namespace Zaldaren.Ribbon;

/// <summary>
/// The highlight fade a button or chunk is animating.
/// </summary>
internal enum HighlightAnimationType
{
    None,
    FadingInHighlight,
    FadingOutHighlight,
    FadingInPushed,
    FadingOutPushed,
}
