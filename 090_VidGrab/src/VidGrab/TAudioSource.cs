namespace VidGrab
{
    /// <summary>
    /// Audio mixing source.
    /// </summary>
    public enum TAudioSource
    {
        /// <summary>
        /// Use the default audio stream from the video files.
        /// </summary>
        as_Default,
        /// <summary>
        /// Use the audio source specified in UseAVIExternalAudioProperties class
        /// </summary>
        as_UseExternalAudio            
    };
}
