namespace VidGrab
{
    /// <summary>
    /// Mouse button flags
    /// </summary>
    public enum TMouseButton
    {
        /// <summary>
        /// Forwards a hit (on press) or release notification of the left or main mouse button.
        /// </summary>
        mb_Left,
        /// <summary>
        /// Forwards a hit (on press) or release notification of the right mouse button.
        /// </summary>
        mb_Right,
        /// <summary>
        /// Forwards a hit (on press) or release notification of the middle mouse button.
        /// </summary>
        mb_Middle
    };
}
