/*
 * A button appearance styled by T that is also an adorned shape, with calls to invalidate or reset
 * its states.
 */
using Zaldaren.Design.Shapes.Simple.Buttons;
namespace Zaldaren.Design;

public interface IButtonAppearanceWithStyle<T> : IButtonAppearance, IAdornedShape
{
    void InvalidateStates();

    void ResetStates();

    T Style { get; set; }
}
