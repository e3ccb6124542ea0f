namespace Zaldaren.Model.Animations;

/// <summary>
/// A wheel wipe with the given number of spokes.
/// </summary>
public interface IWheelAnimation : IDirectionAnimation
{
    int SpokeCount { get; }
}
