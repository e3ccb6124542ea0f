namespace Zaldaren.Design.Shapes.Simple;

/// <summary>
/// A drawn shape (rectangles, arrows, callouts, buttons ...): a text box whose outline its renderer
/// draws.
/// </summary>
public interface IDrawingShape : ITextBox
{
}
