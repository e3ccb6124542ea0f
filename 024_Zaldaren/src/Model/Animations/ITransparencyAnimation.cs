namespace Zaldaren.Model.Animations;

/// <summary>
/// A transparency emphasis to the given percentage.
/// </summary>
public interface ITransparencyAnimation : IAnimation
{
    int Percentage { get; }
}
