namespace Zaldaren.Audio
{
    /// <summary>
    /// Kinds of event raised by the audio API, from playback and load to path state.
    /// </summary>
    public enum AudioApiEventType
    {
        Durationchange,
        Message,
        PathPathDirty,
        Status,
        Playbackpositionchange,
        Loadcomplete,
        PlaybackStarted,
        PlaybackStopped,
        PlaybackComplete,
        PathReady,

        /// <summary>The audio itself was changed (edited, replaced or closed after an edit).</summary>
        AudioChanged,

        // The names the timelines give the events: the duration known, the wave path to be drawn
        // again, the path ready, playback stopped, the audio changed.
        Started = Durationchange,
        DurationChanged = Durationchange,
        ZoomChanged = PathPathDirty,
        PathDataChanged = PathPathDirty,
        ReadyToPlay = PathReady,
        VolumeChanged = PathReady,
        Stop = PlaybackStopped,
        Closed = AudioChanged
    }
}
