namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A callout: a drawn shape whose renderer places its pointer.
/// </summary>
public interface ICalloutBaseShape : IDrawingShape
{
}
