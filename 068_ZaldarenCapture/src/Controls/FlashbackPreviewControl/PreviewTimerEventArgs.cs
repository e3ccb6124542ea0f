using System;

namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;

/// <summary>
/// Asked of the preview host on each play bar tick: the host sets the current play time and
/// whether playback has reached its end.
/// </summary>
public sealed class PreviewTimerEventArgs : EventArgs
{
    public int CurrentTime { get; set; }
    public bool Finished { get; set; }
}
