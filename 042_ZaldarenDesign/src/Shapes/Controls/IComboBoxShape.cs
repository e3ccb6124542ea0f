/*
 * Base combo box control shape with a flag for painting in print mode.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IComboBoxShape : IControlShape
{
    bool PaintingForPrint { get; set; }
}
