namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// The renderer of a line callout with three segments.
/// </summary>
public interface ILineCallout3ShapeRenderer : ILineCalloutBaseShapeRenderer
{
}
