using System;
using System.Collections.Generic;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// The children of an arranged element, in layout order.
/// </summary>
public interface IArrangedElementCollection<T> : IThreadSafeList<T>
    where T : class
{
    /// <summary>
    /// Raised after children were added, removed or moved.
    /// </summary>
    event EventHandler<CollectionChangeEventArgs<T>> Changed;

    new IEnumerator<T> GetEnumerator();
}
