using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Event arguments that carry two values.
/// </summary>
[Serializable]
public class EventArgs<T1, T2> : EventArgs
{
    public T1 Item1 { get; }

    public T2 Item2 { get; }

    public EventArgs(T1 item1, T2 item2)
    {
        Item1 = item1;
        Item2 = item2;
    }
}

/// <summary>
/// EventArgs.Create makes event arguments from their values, with the type arguments inferred. It
/// is a static extension of <see cref="System.EventArgs" />, so that the plain name EventArgs keeps
/// meaning System.EventArgs in the files that also use this namespace.
/// </summary>
public static class EventArgsFactory
{
    extension(EventArgs)
    {
        public static EventArgs<T> Create<T>(T value) => new EventArgs<T>(value);

        public static EventArgs<T1, T2> Create<T1, T2>(T1 item1, T2 item2) => new EventArgs<T1, T2>(item1, item2);

        public static EventArgs<T1, T2, T3> Create<T1, T2, T3>(T1 item1, T2 item2, T3 item3) => new EventArgs<T1, T2, T3>(item1, item2, item3);
    }
}
