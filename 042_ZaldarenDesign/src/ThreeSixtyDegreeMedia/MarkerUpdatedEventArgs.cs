#nullable enable



using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

using System;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
/// Event arguments for when a marker is updated.
/// </summary>
public sealed class MarkerUpdatedEventArgs : EventArgs
{
    /// <summary>
    /// Data of the marker after the update.
    /// </summary>
    public MarkerMessageData MarkerData { get; }

    internal MarkerUpdatedEventArgs(MarkerMessageData markerData)
    {
        MarkerData = markerData;
    }
}
