/*
 * Event data whose read-only Seconds holds the constructor's integer argument unchanged.
 */
using System;
namespace Zaldaren.Timeline.Events;

public sealed class TimeEventArgs : EventArgs
{
    public int Seconds { get; }

    public TimeEventArgs(int milliseconds)
    {
        Seconds = milliseconds;
    }
}
