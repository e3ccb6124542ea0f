namespace VidGrab
{
    /// <summary>
    /// Configuration parameters for AVI multiplexer. This multiplexer can be used for YUV video only.
    /// </summary>
    public enum TAVIMuxConfig
    {
        /// <summary>
        /// To mulitplex without any interleaving.
        /// </summary>
        avmx_SetInterleavingMode = 0,
        /// <summary>
        /// To set the interleaving frequency in number of frames.
        /// </summary>
        avmx_SetInterleave = 1,
        /// <summary>
        /// To set preroll size in milliseconds.
        /// </summary>
        avmx_SetPreroll = 2,
    };
}
