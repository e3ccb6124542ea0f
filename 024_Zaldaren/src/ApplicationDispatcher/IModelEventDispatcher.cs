/*
 * Single-method contract for sending a typed message or event out for dispatch.
 */
namespace Zaldaren.ApplicationDispatcher
{
    public interface IModelEventDispatcher
    {
        void Dispatch<TEvent>(TEvent message);
    }
}
