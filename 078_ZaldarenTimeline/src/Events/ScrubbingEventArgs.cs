/*
 * Event data carrying a read-only integer Time copied from the constructor's milliseconds
 * argument.
 */
using System;
namespace Zaldaren.Timeline.Events;

public sealed class ScrubbingEventArgs : EventArgs
{
    public int Time { get; }

    public ScrubbingEventArgs(int milliseconds)
    {
        Time = milliseconds;
    }
}
