/*
 * Adds no members; it only inserts a hierarchy level above text-box shapes.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    public abstract class SwfBaseShapeModel : TextBoxBaseShapeModel
    {

    }
}
