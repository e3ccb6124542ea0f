namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// A diagonal stripe's renderer.
/// </summary>
public interface IDiagonalStripeShapeRenderer : IOffsetDrawingShapeRenderer
{
}
