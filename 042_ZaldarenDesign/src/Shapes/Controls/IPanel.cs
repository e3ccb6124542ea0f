namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// A panel: a shape that holds other shapes.
/// </summary>
public interface IPanel : IShape
{
}
