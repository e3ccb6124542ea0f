namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// The renderer of a line callout with one segment.
/// </summary>
public interface ILineCallout1ShapeRenderer : ILineCalloutBaseShapeRenderer
{
}
