using System;

namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// Tells that a recording session's state changed.
    /// </summary>
    public class RecordingSessionStateEventArgs : EventArgs
    {
    }
}
