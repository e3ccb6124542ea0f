#nullable enable


using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

using System;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
/// Event arguments for when a marker is selected.
/// </summary>
public sealed class MarkerSelectedEventArgs : EventArgs
{
    /// <summary>
    /// The marker that became selected.
    /// </summary>
    public IThreeSixtyDegreeMediaMarker Marker { get; }

    /// <summary>
    /// Why selection happened, letting handlers tell causes apart.
    /// </summary>
    public MarkerSelectionReason Reason { get; }

    internal MarkerSelectedEventArgs(IThreeSixtyDegreeMediaMarker marker, MarkerSelectionReason reason)
    {
        Marker = marker;

        Reason = reason;
    }
}
