namespace Zaldaren.Model.Animations;

/// <summary>
/// A spin by a number of degrees, that may grow as it turns.
/// </summary>
public interface ISpinAnimation : IAnimation
{
    int Degrees { get; }

    bool Grow { get; }
}
