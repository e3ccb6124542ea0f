/*
 * Read-only indexed list contract: an element count and an indexer over an enumerable.
 */
using System.Collections.Generic;

namespace Zaldaren.Text
{
    public interface IReadOnlyList<out T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
    }
}
