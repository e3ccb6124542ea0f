namespace Zaldaren.Ribbon;

/// <summary>
/// The ribbon's animation timings, in milliseconds.
/// </summary>
public static class SandRibbonOptions
{
    /// <summary>How long a button's highlight takes to fade in.</summary>
    public static int ButtonHighlightFadeInAnimationTime = 100;

    /// <summary>How long a button's highlight takes to fade out.</summary>
    public static int ButtonHighlightFadeOutAnimationTime = 300;

    /// <summary>How long a scrolling strip takes to scroll.</summary>
    public static int ScrollAnimationTime = 150;
}
