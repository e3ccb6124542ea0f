using System;

namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// Hands the new capture area to handlers when it moves or resizes while recording.
/// </summary>
public sealed class CaptureAreaChangedEventArgs : EventArgs
{
    public LogicalRect Location { get; }

    public CaptureAreaChangedEventArgs(LogicalRect location)
    {
        Location = location;
    }
}
