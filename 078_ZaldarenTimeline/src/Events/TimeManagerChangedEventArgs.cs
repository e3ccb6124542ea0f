/*
 * Event data pairing a time manager with the reason it changed; both values are fixed at
 * construction and exposed read-only to handlers.
 */
using Zaldaren.Timeline.Interfaces.Model;
using System;

namespace Zaldaren.Timeline.Events;

public sealed class TimeManagerChangedEventArgs : EventArgs
{
    public TimeManagerChangeReason Reason { get; }

    public ITimeManager TimeManager { get; }

    public TimeManagerChangedEventArgs(ITimeManager timeManager, TimeManagerChangeReason reason)
    {
        TimeManager = timeManager;
        Reason = reason;
    }
}
