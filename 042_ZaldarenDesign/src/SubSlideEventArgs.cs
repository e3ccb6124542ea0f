using System;

namespace Zaldaren.Design;

/// <summary>
/// Event arg associated with subslides
/// </summary>
public sealed class SubSlideEventArgs : EventArgs
{
    /// <summary>
    /// The associated subslide for this event
    /// </summary>
    public ISubSlide Subslide { get; }

    /// <summary>
    /// The subslide is stored as given; a null value is not rejected.
    /// </summary>
    public SubSlideEventArgs(ISubSlide subSlide)
    {
        Subslide = subSlide;
    }
}
