namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// A player control on a slide (button, drop-down, panel ...).
/// </summary>
public interface IControlShape : IShape
{
}
