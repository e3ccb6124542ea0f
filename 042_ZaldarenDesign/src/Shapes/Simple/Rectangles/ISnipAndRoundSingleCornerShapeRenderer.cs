namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// The renderer of a rectangle with one corner snipped and one rounded.
/// </summary>
public interface ISnipAndRoundSingleCornerShapeRenderer : IDoubleCornerRectangleShapeRenderer
{
}
