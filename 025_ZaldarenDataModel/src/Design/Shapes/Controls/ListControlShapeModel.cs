/*
 * Abstract base for list-type control shapes; its protected constructor adds nothing.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls;
public abstract class ListControlShapeModel : ControlShapeModel
{
    protected ListControlShapeModel()
    {
    }
}
