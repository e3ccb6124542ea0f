using System;

namespace Zaldaren.Model.Animations;

/// <summary>
/// A transition through a colour (black or a flash): whether it fades in, whether the slide is the first, and how long the change to the colour takes.
/// </summary>
public interface IThroughColorAnimation : IAnimation
{
    bool FadeIn { get; }

    bool FirstSlide { get; }

    TimeSpan TransitionToColorDuration { get; }
}
