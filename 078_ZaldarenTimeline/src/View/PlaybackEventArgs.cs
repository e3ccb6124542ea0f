using System;

namespace Zaldaren.Timeline.View;

/// <summary>
/// Event data for playback start or stop.
/// </summary>
public sealed class PlaybackEventArgs : EventArgs {

    /// <summary>
    /// Play started or stopped.
    /// </summary>
    public bool Play { get; }

    /// <summary>
    /// Ctor.
    /// </summary>
    public PlaybackEventArgs(bool play) {
        // True when playback started, false when it stopped.
        Play = play;
    }
}
