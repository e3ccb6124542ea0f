using Zaldaren.Timeline.Interfaces.Model;
using System;

namespace Zaldaren.Timeline.Model;

/// <summary>
/// Event args for a time layer context.
/// </summary>
public sealed class TimeLayerContextEventArgs : EventArgs
{
    /// <summary>The layerContext the event was initiated from.</summary>
    public ITimeLayerContext TimeLayerContext { get; }

    /// <summary>Init layer context event args</summary>
    /// <param name="context">layer</param>
    public TimeLayerContextEventArgs(ITimeLayerContext? context)
    {
        // Stored as given; the parameter accepts null even though the property is declared
        // non-null.
        TimeLayerContext = context;
    }
}
