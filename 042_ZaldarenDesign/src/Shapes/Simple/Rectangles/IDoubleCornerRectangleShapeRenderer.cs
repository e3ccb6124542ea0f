/*
 * Exposes separate left and right corner sizes for a rectangle renderer.
 */
namespace Zaldaren.Design.Shapes.Simple.Rectangles
{
    public interface IDoubleCornerRectangleShapeRenderer: IDrawingShapeRenderer
    {
        float LeftCorner { get; set; }
        float RightCorner { get; set; }
    }
}
