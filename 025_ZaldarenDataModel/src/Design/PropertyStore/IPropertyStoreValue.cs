/*
 * Exposes a stored property value, read-only, typed as object.
 */
namespace Zaldaren.DataModel.Design.PropertyStore
{
    public interface IPropertyStoreValue
    {
        object Value { get; }
    }
}
