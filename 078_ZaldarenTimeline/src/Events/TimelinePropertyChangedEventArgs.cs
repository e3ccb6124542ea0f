/*
 * Event data naming a changed property plus an arbitrary context object, both read-only and passed
 * through without checks.
 */
using System;
namespace Zaldaren.Timeline.Events;

public sealed class TimelinePropertyChangedEventArgs : EventArgs
{
    public string PropertyName { get; }

    public object Context { get; }

    public TimelinePropertyChangedEventArgs(string propertyName, object context)
    {
        PropertyName = propertyName;
        Context = context;
    }
}
