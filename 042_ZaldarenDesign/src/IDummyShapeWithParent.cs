/*
 * Extends IDummyShape with a read-only Parent IShape.
 */
namespace Zaldaren.Design;

public interface IDummyShapeWithParent : IDummyShape
{
    #region properties
    IShape Parent { get; }
    #endregion
}
