/*
 * Declares a single InvalidateShape method with no arguments or result.
 */
namespace Zaldaren.Model;

public interface IParagraphShapeItem
{
    void InvalidateShape();
}
