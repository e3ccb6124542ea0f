namespace Zaldaren.Design.Shapes.Simple.Arrows;

/// <summary>
/// The renderer of an arrow that points right (right arrow, chevron, pentagon).
/// </summary>
public interface IRightArrowBaseShapeRenderer : IArrowBaseShapeRenderer
{
}
