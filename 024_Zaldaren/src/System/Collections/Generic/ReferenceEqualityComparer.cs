using System.Runtime.CompilerServices;

namespace System.Collections.Generic;

/// <summary>
/// Compares objects by reference (two are equal only when they are the same object), as newer
/// frameworks' comparer of this name does; this framework has none.
/// </summary>
public sealed class ReferenceEqualityComparer : IEqualityComparer<object>, IEqualityComparer
{
    private ReferenceEqualityComparer()
    {
    }

    public static ReferenceEqualityComparer Instance { get; } = new ReferenceEqualityComparer();

    public new bool Equals(object x, object y) => ReferenceEquals(x, y);

    public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
}
