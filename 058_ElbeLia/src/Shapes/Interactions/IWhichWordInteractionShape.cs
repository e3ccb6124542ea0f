namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A which-word question, a word bank whose word is picked in the text.
/// </summary>
public interface IWhichWordInteractionShape : IWordBankInteractionShape
{
}
