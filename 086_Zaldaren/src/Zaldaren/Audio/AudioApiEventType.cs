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
        PathReady
    }
}
