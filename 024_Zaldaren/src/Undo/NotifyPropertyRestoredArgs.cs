namespace Zaldaren.Undo;

/// <summary>
/// A property that an undo or redo restored, by name.
/// </summary>
public class NotifyPropertyRestoredArgs
{
    public NotifyPropertyRestoredArgs(string name)
    {
        Name = name;
    }

    public string Name { get; }
}

/// <summary>
/// A restored property with the value it had and the value it got back.
/// </summary>
public sealed class NotifyPropertyRestoredArgs<T> : NotifyPropertyRestoredArgs
{
    public NotifyPropertyRestoredArgs(string name, T oldValue, T newValue) : base(name)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public T OldValue { get; }

    public T NewValue { get; }
}
