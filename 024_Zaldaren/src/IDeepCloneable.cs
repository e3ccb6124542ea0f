/*
 * Declares a single DeepClone method whose result is typed only as object.
 */
namespace Zaldaren
{
    public interface IDeepCloneable
    {
        object DeepClone();
    }
}
