namespace VidGrab
{
    /// <summary>
    /// Specifies the style of border you want for video renderer(s).
    /// </summary>
    public enum TBorderStyle
    {
        /// <summary>
        /// Video renderer will have no border.
        /// </summary>
        bsNone,
        /// <summary>
        /// Video renderer will have single line border.
        /// </summary>
        bsSingle
    };
}
