namespace Zaldaren.Design.Shapes.Simple.Arrows;

/// <summary>
/// A chevron's renderer.
/// </summary>
public interface IChevronShapeRenderer : IRightArrowBaseShapeRenderer
{
}
