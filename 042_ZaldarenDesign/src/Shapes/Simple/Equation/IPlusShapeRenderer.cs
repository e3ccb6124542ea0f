/*
 * Exposes a single adjustable height for a plus-sign renderer.
 */
namespace Zaldaren.Design.Shapes.Simple.Equation
{
    public interface IPlusShapeRenderer:IDrawingShapeRenderer
    {
        float PlusHeight { get; set; }
    }
}
