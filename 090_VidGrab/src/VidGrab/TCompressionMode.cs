namespace VidGrab
{
    /// <summary>
    /// Compression mode in which the DV files can be created.
    /// </summary>
    public enum TCompressionMode
    {
        /// <summary>
        /// compression will be disabled. It is useful to increase CPU resource when intensive editing process is involved.
        /// </summary>
        cm_NoCompression, 
        /// <summary>
        /// compression will be performed while recording the video. All editing processes are performed while compression.
        /// </summary>
        cm_CompressOnTheFly,
        /// <summary>
        /// compression will be performed after recording process is completely finished. All editing processes are performed before compression.
        /// </summary>
        cm_CompressAfterRecording
    };
}
