using Zaldaren.Timeline.Interfaces.Model;
using System;

namespace Zaldaren.Timeline.Model;

/// <summary>
/// TimeSelectionChanged event args 
/// </summary>
public sealed class TimeLayerContextSelectionChangeEventArgs : EventArgs
{
    /// <summary>The layer context indicate the selection has changed 
    /// for.</summary>
    public ITimeLayerContext Context { get; }

    /// <summary>Selection change reason</summary>
    public ulong Reason { get; }

    /// <summary>Ctor</summary>
    /// <param name="context"></param>
    /// <param name="reason"></param>
    public TimeLayerContextSelectionChangeEventArgs(ITimeLayerContext context, ulong reason)
    {
        // Reason is a bit set, as the keyboard code combines reasons with bitwise OR.
        Context = context;
        Reason = reason;
    }
}
