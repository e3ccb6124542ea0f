namespace Zaldaren.Design.Shapes.Simple.Arrows;

/// <summary>
/// A pentagon arrow's renderer.
/// </summary>
public interface IPentagonArrowShapeRenderer : IRightArrowBaseShapeRenderer
{
}
