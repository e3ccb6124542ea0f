using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Model.Animations;

/// <summary>
/// An animation of a slide or a shape, as the player's animators (AnimatorFactory) read it.
/// </summary>
public interface IAnimation
{
    string Id { get; }

    AnimationType AnimationType { get; }

    TimeSpan Duration { get; }

    EasingType EasingType { get; }

    EasingDirection EasingDirection { get; }

    bool RelativeStartPoint { get; }

    bool Exit { get; }

    bool IsMotionPath { get; }

    bool IsEmphasis { get; }

    bool AllowFullMaskUsage { get; }

    bool ShowUntilEnd { get; }

    bool AnimateTextInReverse { get; }

    AnimationAfterEffect AnimationAfterEffect { get; }

    AnimationTextUnitEffect AnimationTextUnitEffect { get; }

    AnimateByLevel BuildByLevelEffect { get; }

    Color DimColor { get; }
}
