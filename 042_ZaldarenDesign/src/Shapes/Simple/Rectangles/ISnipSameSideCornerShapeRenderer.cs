namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// The renderer of a rectangle with two same-side corners snipped.
/// </summary>
public interface ISnipSameSideCornerShapeRenderer : IDoubleCornerRectangleShapeRenderer
{
}
