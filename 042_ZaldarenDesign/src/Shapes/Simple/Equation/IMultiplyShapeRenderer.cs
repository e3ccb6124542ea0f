/*
 * Exposes a single adjustable height for a multiplication-sign renderer.
 */
namespace Zaldaren.Design.Shapes.Simple.Equation
{
    public interface IMultiplyShapeRenderer:IDrawingShapeRenderer
    {
        float MultiplyHeight { get; set; }
    }
}
