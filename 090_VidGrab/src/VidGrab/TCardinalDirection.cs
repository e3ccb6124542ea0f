namespace VidGrab
{
    /// <summary>
    /// Cardinal directions for video overlap position of the second stream.
    /// </summary>
    public enum TCardinalDirection
    {
        /// <summary>
        /// North
        /// </summary>
        cd_North,
        /// <summary>
        /// NorthEast
        /// </summary>
        cd_NorthEast,
        /// <summary>
        /// East
        /// </summary>
        cd_East,
        /// <summary>
        /// SouthEast
        /// </summary>
        cd_SouthEast,
        /// <summary>
        /// South
        /// </summary>
        cd_South,
        /// <summary>
        /// SouthWest
        /// </summary>
        cd_SouthWest,
        /// <summary>
        /// West
        /// </summary>
        cd_West,
        /// <summary>
        /// NorthWest
        /// </summary>
        cd_NorthWest,
        /// <summary>
        /// Center - the larger video is placed at the center of the video display (its aspect ratio is disrupted to fit the size of the video display, if necessary. It means there occurs no non-video display area). The second video, which supposedly smaller than the main video, is placed at the center of the visual area showing only half portion and the other half is shown out of the video display.
        /// </summary>
        cd_Center
    };
}
