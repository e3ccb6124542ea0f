/*
 * Abstract ShapeModel subclass with no members of its own; GroupShapeModel derives from it.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    public abstract class ContainerShapeModel : ShapeModel
    {
    }
}
