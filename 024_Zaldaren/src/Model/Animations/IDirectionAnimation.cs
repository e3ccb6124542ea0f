using Zaldaren.Enums;

namespace Zaldaren.Model.Animations;

/// <summary>
/// An animation that plays from or towards a direction.
/// </summary>
public interface IDirectionAnimation : IAnimation
{
    Direction Direction { get; }
}
