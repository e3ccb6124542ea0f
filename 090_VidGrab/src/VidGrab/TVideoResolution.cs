namespace VidGrab
{
    /// <summary>
    /// specify video resolution, update FilterDepth class too
    /// </summary>
    public enum TVideoResolution
    {
        /// <summary>
        /// To specify 8 bit color depth when encoding video sources.
        /// </summary>
        rs_8BitColor,
        /// <summary>
        /// To specify 16 bit color depth when encoding video sources.
        /// </summary>
        rs_16BitColor,
        /// <summary>
        /// To specify 24 bit color depth when encoding video sources.
        /// </summary>
        rs_24BitColor,
        /// <summary>
        /// To specify 32 bit color depth when encoding video sources.
        /// </summary>
        rs_32BitColor
    };
}
