namespace Zaldaren.Model.Animations;

/// <summary>
/// A grow or shrink to the given scale percentages.
/// </summary>
public interface IGrowShrinkAnimation : IDirectionAnimation
{
    int ScaleX { get; }

    int ScaleY { get; }
}
