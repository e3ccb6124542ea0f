namespace Zaldaren.Capture.Model
{
    /// <summary>
    /// Sent to the capture process as --Type, and its name is part of instance names.
    /// </summary>
    public enum ConnectionType
    {
        Unknown,
        Recorder,
        Editor,
        Playback,
        SoundRecorderQuery,
        SoundRecorder
    }

    /// <summary>
    /// Key frame option taken by ExportToFLVAsync.
    /// </summary>
    public enum FlvKeyFrameFrequency
    {
        /// <summary>
        /// No automatic keyframes created.
        /// </summary>
        None,

        /// <summary>
        /// New keyframe added at least every second.
        /// </summary>
        EverySecond,
    }
}
