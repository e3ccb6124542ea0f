namespace Zaldaren.Model.Animations;

/// <summary>
/// A fly-in or fly-out from its direction.
/// </summary>
public interface IFlyAnimation : IDirectionAnimation
{
}
