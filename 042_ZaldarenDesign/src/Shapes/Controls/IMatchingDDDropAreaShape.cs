/*
 * Button-based drop area of a matching drag-and-drop pair, with an Editable switch.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IMatchingDDDropAreaShape : IButtonBaseShape
{
    bool Editable { get; set; }
}
