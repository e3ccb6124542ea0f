/*
 * Exposes a single adjustable height for a minus-sign renderer.
 */
namespace Zaldaren.Design.Shapes.Simple.Equation
{
    public interface IMinusShapeRenderer:IDrawingShapeRenderer
    {
        float MinusHeight { get; set; }
    }
}
