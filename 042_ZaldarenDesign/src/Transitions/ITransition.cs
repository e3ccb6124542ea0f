using Zaldaren.Model.Transitions;
using System;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Defines a slide transition animation.
/// </summary>
public interface ITransition : ISlideTransitionAnimation
{
    /// <summary>Gets the slide transition type.</summary>
    SlideTransition SlideTransition { get; }

    /// <summary>Gets the default duration for the transition.</summary>
    TimeSpan DefaultDuration { get; }

    /// <summary>
    /// Creates a transition instance for the supplied slide and duration.
    /// </summary>
    /// <param name="transitionId">The identifier of the transition.</param>
    /// <param name="duration">The transition duration.</param>
    /// <param name="attachedToSlide">The slide where the transition will be used.</param>
    /// <param name="exit">True when this is an exit transition.</param>
    ISlideTransitionAnimation CreateTransition(string transitionId, TimeSpan duration, ISlideBase attachedToSlide,
        bool exit = false);
}
