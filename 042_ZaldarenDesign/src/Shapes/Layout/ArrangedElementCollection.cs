/*
 * Thread-safe list used to hold arranged layout elements. It offers constructors from a capacity
 * (4 by default), from a sequence or from another collection, plus a shared empty instance.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.Shapes.Layout;

[Serializable]
[ComVisible(true)]
public class ArrangedElementCollection<T> : ThreadSafeList<T>, IArrangedElementCollection<T>
    where T : class
{
    internal ArrangedElementCollection()
        : base(4)
    {
    }

    internal ArrangedElementCollection(IEnumerable<T> collection)
        : base(collection)
    {
    }

    private ArrangedElementCollection(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// Copies the elements through the base list constructor.
    /// </summary>
    internal ArrangedElementCollection(ArrangedElementCollection<T> other, CopyOptions copyOptions)
        : base(other)
    {
    }

    /// <summary>
    /// A single instance shared per element type, created with capacity 0.
    /// </summary>
    internal static readonly ArrangedElementCollection<T> Empty = new ArrangedElementCollection<T>(0);
}
