using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Event arguments that carry one value.
/// </summary>
[Serializable]
public class EventArgs<T> : EventArgs
{
    public T Value { get; }

    public EventArgs(T value)
    {
        Value = value;
    }
}
