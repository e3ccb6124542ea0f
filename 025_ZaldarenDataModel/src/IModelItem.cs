/*
 * Provides a model and accepts OnModelChanged notifications.
 */
namespace Zaldaren.DataModel
{
    public interface IModelItem : IModelElementProvider
    {
        void OnModelChanged();
    }
}
