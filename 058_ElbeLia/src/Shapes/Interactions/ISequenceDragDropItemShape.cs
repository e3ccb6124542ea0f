using Zaldaren.Design.Shapes;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// An item that is dragged into place in a sequence drag-and-drop question.
/// </summary>
public interface ISequenceDragDropItemShape : ITextBoxBase
{
}
