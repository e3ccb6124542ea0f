namespace Zaldaren.Design.Shapes;

/// <summary>
/// A shape that holds other shapes (a group, a slide layer holder); its children are the shape's
/// Children.
/// </summary>
public interface IContainer : IShape
{
}
