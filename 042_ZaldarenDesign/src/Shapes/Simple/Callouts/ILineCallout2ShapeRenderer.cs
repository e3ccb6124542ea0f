namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// The renderer of a line callout with two segments.
/// </summary>
public interface ILineCallout2ShapeRenderer : ILineCalloutBaseShapeRenderer
{
}
