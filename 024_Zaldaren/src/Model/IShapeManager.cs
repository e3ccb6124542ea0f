/*
 * A named owner of an IShapeList, told of focus gains and losses along with another manager.
 */
namespace Zaldaren.Model;

public interface IShapeManager
{
    string Name { get; set; }

    IShapeList Shapes { get; }

    void GotFocus(IShapeManager manager);

    void LostFocus(IShapeManager manager);
}
