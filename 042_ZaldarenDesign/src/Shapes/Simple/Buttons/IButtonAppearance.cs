/*
 * Exposes a button's appearance and a separate private button appearance.
 */
namespace Zaldaren.Design.Shapes.Simple.Buttons;

public interface IButtonAppearance
{
    IAppearance ButtonAppearance { get; }

    IAppearance PrivateButtonAppearance { get; }
}
