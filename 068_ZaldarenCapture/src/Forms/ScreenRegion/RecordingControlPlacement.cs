namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// Where the control panel should be placed
    /// </summary>
    public enum RecordingControlPlacement
    {
        /// <summary>
        /// Control panel doest show up
        /// </summary>
        None,

        /// <summary>
        /// Control panel is above the recording area
        /// </summary>
        Above,

        /// <summary>
        /// Control panel is below the recording area
        /// </summary>
        Below,

        /// <summary>
        /// Control panel is on the left of the recording area
        /// </summary>
        Left,

        /// <summary>
        /// Control panel is on the right of the recording area
        /// </summary>
        Right,

        /// <summary>
        /// Control panel is inside the bottom of the recording area
        /// </summary>
        Inside
    }
}
