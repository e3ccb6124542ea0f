namespace VidGrab
{
    /// <summary>
    /// DV video size type for all source formats : DV, MPEG1, and MPEG2.
    /// </summary>
    public enum TDVSize
    {
        /// <summary>
        /// To specify full size of the video.
        /// </summary>
        dv_Full,
        /// <summary>
        /// To specify half size of the video.
        /// </summary>
        dv_Half,
        /// <summary>
        /// To specify quarter size of the video.
        /// </summary>
        dv_Quarter,
        /// <summary>
        /// To specify discrete cosine value of the video, which internally is given half size.
        /// </summary>
        dv_DC
    };
}
