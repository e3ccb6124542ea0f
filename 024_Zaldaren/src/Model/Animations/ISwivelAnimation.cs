using Zaldaren.Enums;

namespace Zaldaren.Model.Animations;

/// <summary>
/// A swivel, turning about the given direction's axis.
/// </summary>
public interface ISwivelAnimation : IAnimation
{
    Direction SwivelDirection { get; }

    bool Fade { get; }
}
