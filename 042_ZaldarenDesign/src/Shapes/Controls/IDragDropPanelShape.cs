namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// A panel whose items are dragged and dropped by the learner.
/// </summary>
public interface IDragDropPanelShape : IPanelShape
{
}
