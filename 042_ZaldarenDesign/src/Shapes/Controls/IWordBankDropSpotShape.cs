namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// The spot of a word bank that a word is dropped on.
/// </summary>
public interface IWordBankDropSpotShape : IButtonBaseShape
{
}
