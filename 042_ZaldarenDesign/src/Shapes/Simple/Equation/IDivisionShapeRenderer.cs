/*
 * Declares the sizing contract for a division-sign renderer: line, gap and circle radius.
 */
namespace Zaldaren.Design.Shapes.Simple.Equation
{
    public interface IDivisionShapeRenderer:IDrawingShapeRenderer
    {
        float LineHeight { get; set; }
        float SpaceHeight { get; set; }
        float CircleRadius { get; set; }
    }
}
