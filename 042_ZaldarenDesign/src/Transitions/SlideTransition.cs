namespace Zaldaren.Design.Transitions;

/// <summary>
/// The slide level transition types.
/// A slide transition refers to the animation that occurs when a slide appears or disappears during playback.
/// </summary>
public enum SlideTransition
{
    /// <summary> 
    /// No transition animation is applied.
    /// </summary>
    None,

    /// <summary>
    /// The slide fades in or out.
    /// </summary>
    Fade,

    /// <summary>
    /// A revealing slide moves away to show the slide beneath it.
    /// </summary>
    Uncover,

    /// <summary>
    /// A covering slide moves in to cover the current slide.
    /// </summary>
    Cover,

    /// <summary>
    /// Newsflash transition.
    /// </summary>
    Newsflash,

    /// <summary>
    /// Zoom transition.
    /// </summary>
    Zoom,

    /// <summary>
    /// The current slide is pushed off-screen as the next slide moves in to take its place.
    /// </summary>
    Push,

    /// <summary>
    /// Dissolve transition.
    /// </summary>
    Dissolve,

    /// <summary>
    /// Split transition.
    /// </summary>
    Split,

    /// <summary>
    /// Random bars transition.
    /// </summary>
    RandomBars,

    /// <summary>
    /// A circular reveal.
    /// </summary>
    ShapeCircle,

    /// <summary>
    /// A diamond-shaped reveal.
    /// </summary>
    ShapeDiamond,

    /// <summary>
    /// A plus-shaped reveal.
    /// </summary>
    ShapePlus,

    /// <summary>
    /// Shape in transition.
    /// </summary>
    ShapeIn,

    /// <summary>
    /// Shape out transition.
    /// </summary>
    ShapeOut,

    /// <summary>
    /// Checkerboard transition.
    /// </summary>
    Checkerboard,

    /// <summary>
    /// Blinds transition.
    /// </summary>
    Blinds,

    /// <summary>
    /// Clockwise wipe
    /// </summary>
    Clock,

    /// <summary>
    /// Morph transition.
    /// </summary>
    Morph
}
