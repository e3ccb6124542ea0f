namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// A scrolling panel control.
/// </summary>
public interface IPanelShape : IPanel, IScrollableControl
{
}
