namespace VidGrab
{
    /// <summary>
    /// Subtitle alignment on the video display.
    /// </summary>
    public enum TSubtitleObjectAlign
    {
        /// <summary>
        /// to specify alignment at center position of the video display.
        /// </summary>
        so_Alignment_Center = 0,
        /// <summary>
        /// to specify alignment at North position of the video display.
        /// </summary>
        so_Alignment_North = 1,
        /// <summary>
        /// to specify alignment at NorthEast position of the video display.
        /// </summary>
        so_Alignment_NorthEast = 2,
        /// <summary>
        /// to specify alignment at East position of the video display.
        /// </summary>
        so_Alignment_East = 3,
        /// <summary>
        /// to specify alignment at SouthEast position of the video display.
        /// </summary>
        so_Alignment_SouthEast = 4,
        /// <summary>
        /// to specify alignment at South position of the video display.
        /// </summary>
        so_Alignment_South = 5,
        /// <summary>
        /// to specify alignment at SouthWest position of the video display.
        /// </summary>
        so_Alignment_SouthWest = 6,
        /// <summary>
        /// to specify alignment at West position of the video display.
        /// </summary>
        so_Alignment_West = 7,
        /// <summary>
        /// to specify alignment at NorthWest position of the video display.
        /// </summary>
        so_Alignment_NorthWest = 8
    };
}
