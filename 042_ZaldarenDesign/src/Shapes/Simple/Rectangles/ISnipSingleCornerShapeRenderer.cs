/*
 * Exposes one adjustable corner size for a single-snipped-corner rectangle renderer.
 */
namespace Zaldaren.Design.Shapes.Simple.Rectangles
{
    public interface ISnipSingleCornerShapeRenderer: IDrawingShapeRenderer
    {
        float Corner { get; set; }
    }
}
