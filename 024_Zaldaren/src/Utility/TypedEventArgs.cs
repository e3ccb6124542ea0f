using System;

namespace Zaldaren.Utility;

/// <summary>
/// Event arguments that carry one value of a known type.
/// </summary>
public class TypedEventArgs<T> : EventArgs
{
    public TypedEventArgs(T value)
    {
        Value = value;
    }

    public T Value { get; }
}
