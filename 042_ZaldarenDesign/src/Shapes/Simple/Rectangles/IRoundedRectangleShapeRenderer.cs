/*
 * Exposes one adjustable corner radius for a rounded-rectangle renderer.
 */
namespace Zaldaren.Design.Shapes.Simple.Rectangles
{
    public interface IRoundedRectangleShapeRenderer :IDrawingShapeRenderer
    {
        float Radius { get; set; }
    }
}
