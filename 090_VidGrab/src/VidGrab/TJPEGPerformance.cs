namespace VidGrab
{
    /// <summary>
    /// To specify JPEG compression mode.
    /// </summary>
    public enum TJPEGPerformance
    {
        /// <summary>
        /// To optimize the JPEG compression engine on higher quality color depth, which is yet attributed as default.
        /// </summary>
        jpBestQuality, 
        /// <summary>
        /// To optimize the JPEG compression engine on faster speed, which recompresses YUV file greatly faster than BestQuality option for the trade-off of less color depth quality (usually humans can't find the difference).
        /// </summary>
        jpBestSpeed
    };
}
