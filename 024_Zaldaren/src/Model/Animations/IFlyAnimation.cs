using System;

namespace Zaldaren.Model.Animations;

/// <summary>
/// A fly-in or fly-out, with the times at which its smoothing and bounce end.
/// </summary>
public interface IFlyAnimation : IDirectionAnimation
{
    TimeSpan SmoothStartTime { get; }

    TimeSpan SmoothEndTime { get; }

    TimeSpan BounceEndTime { get; }
}
