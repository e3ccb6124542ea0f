namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// The renderer of a rectangle with two diagonal corners rounded.
/// </summary>
public interface IRoundDiagonalCornerShapeRenderer : IDoubleCornerRectangleShapeRenderer
{
}
