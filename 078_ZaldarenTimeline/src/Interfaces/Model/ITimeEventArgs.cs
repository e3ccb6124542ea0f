/*
 * Event data wrapping one ITime instance, fixed at construction.
 */
using System;
namespace Zaldaren.Timeline.Interfaces.Model;

public sealed class ITimeEventArgs : EventArgs
{
    public ITime Time { get; }

    public ITimeEventArgs(ITime time)
    {
        Time = time;
    }
}
