namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// The renderer of a rectangle with two diagonal corners snipped.
/// </summary>
public interface ISnipDiagonalCornerShapeRenderer : IDoubleCornerRectangleShapeRenderer
{
}
