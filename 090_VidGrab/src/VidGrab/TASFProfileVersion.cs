namespace VidGrab
{
    /// <summary>
    /// Enlists profile versions supported for ASF/WMV encoding.
    /// </summary>
    public enum TASFProfileVersion
    {
        /// <summary>
        /// To specify Windows Media 8 compression for video encoding.
        /// </summary>
        apv_ProfileVersion_8,
        /// <summary>
        /// To specify Windows Media 9 compression for video encoding.
        /// </summary>
        apv_ProfileVersion_9,
    };
}
