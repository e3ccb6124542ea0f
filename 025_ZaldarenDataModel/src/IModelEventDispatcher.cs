/*
 * Dispatches a message of any type TEvent in one unconstrained generic call.
 */
namespace Zaldaren.DataModel
{
    public interface IModelEventDispatcher
    {
        void Dispatch<TEvent>(TEvent message);
    }
}
