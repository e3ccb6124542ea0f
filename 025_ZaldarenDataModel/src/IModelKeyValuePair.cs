/*
 * A generic pair whose Key and Value are both settable.
 */
namespace Zaldaren.DataModel
{
    public interface IModelKeyValuePair<TKey, TValue>
    {
        TKey Key { get; set; }
        TValue Value { get; set; }
    }
}
