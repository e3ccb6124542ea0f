namespace Zaldaren.Model.Animations;

/// <summary>
/// A grow or shrink to the given scale percentages.
/// </summary>
public interface IGrowShrinkAnimation : IAnimation
{
    int ScaleX { get; }

    int ScaleY { get; }
}
