namespace VidGrab
{
    /// <summary>
    /// Compression type enumeration for asf rule book (one rule for every type of source).
    /// </summary>
    public enum TCompressionType
    {
        /// <summary>
        /// To specify video source for mono compression rule
        /// </summary>
        ct_Video, 
        /// <summary>
        /// To specify audio source for mono compression rule
        /// </summary>
        ct_Audio,
        /// <summary>
        /// To specify audio/video source for mono compression rule
        /// </summary>
        ct_AudioVideo
    };
}
