namespace Zaldaren.Model;

/// <summary>
/// A state of an object (normal, hover, selected ...), as the timeline tells it from a slide: its
/// objects have no conditional end time of their own.
/// </summary>
public interface IShapeStateModel
{
}
