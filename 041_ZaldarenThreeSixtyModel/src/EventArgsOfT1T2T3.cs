using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Event arguments that carry three values.
/// </summary>
[Serializable]
public class EventArgs<T1, T2, T3> : EventArgs
{
    public T1 Item1 { get; }

    public T2 Item2 { get; }

    public T3 Item3 { get; }

    public EventArgs(T1 item1, T2 item2, T3 item3)
    {
        Item1 = item1;
        Item2 = item2;
        Item3 = item3;
    }
}
