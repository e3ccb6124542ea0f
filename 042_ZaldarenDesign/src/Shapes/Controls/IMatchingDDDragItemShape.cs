/*
 * Button-based drag item of a matching drag-and-drop pair, with an Editable switch.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IMatchingDDDragItemShape : IButtonBaseShape
{
    bool Editable { get; set; }
}
