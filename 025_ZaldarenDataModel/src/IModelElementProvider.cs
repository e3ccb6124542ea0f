/*
 * Exposes a read-only ModelElement through Model.
 */
namespace Zaldaren.DataModel
{
    public interface IModelElementProvider
    {
        ModelElement Model { get; }
    }
}
