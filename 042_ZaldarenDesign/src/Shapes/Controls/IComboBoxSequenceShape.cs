/*
 * Combo box for sequence questions that adds only an Editable switch.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IComboBoxSequenceShape : IComboBoxShape
{
    bool Editable { get; set; }
}
