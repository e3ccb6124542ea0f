/*
 * Counterpart of IModelElementProvider that exposes a ModelCompositeElement as Model.
 */
namespace Zaldaren.DataModel
{
    public interface IModelCompositeElementProvider
    {
        ModelCompositeElement Model { get; }
    }
}
