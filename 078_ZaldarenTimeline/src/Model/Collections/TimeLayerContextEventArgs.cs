using Zaldaren.Timeline.Interfaces.Model;
using System;

namespace Zaldaren.Timeline.Model.Collections;

/// <summary>
/// Carries the time layer context an event concerns.
/// </summary>
public sealed class TimeLayerContextEventArgs : EventArgs
{
    public ITimeLayerContext TimeLayerContext { get; }

    public TimeLayerContextEventArgs(ITimeLayerContext context)
    {
        TimeLayerContext = context;
    }
}
