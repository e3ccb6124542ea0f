namespace VidGrab
{
    /// <summary>
    /// Specifies the type of drag and drop action performed.
    /// </summary>
    public enum TDragAction
    {
        /// <summary>
        /// mouse cursor starts drag and drop action
        /// </summary>
        dsDragEnter,
        /// <summary>
        /// mouse cursor stops drag and drop action
        /// </summary>
        dsDragLeave,
        /// <summary>
        /// mouse cursor moves only
        /// </summary>
        dsDragMove
    }
}
