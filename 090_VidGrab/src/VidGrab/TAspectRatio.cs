namespace VidGrab
{
    /// <summary>
    /// Aspect Ratio resizing method.
    /// </summary>
    public enum TAspectRatio
    {
        /// <summary>
        /// Keep proper aspect ratio by adding black box in the resizing area.
        /// </summary>
        ar_Box,
        /// <summary>
        /// To keep source aspect ratio without resizing
        /// </summary>
        ar_NoResize, 
        /// <summary>
        /// To stretch the video to fit exactly in the resizing space.
        /// </summary>
        ar_Stretch,
        /// <summary>
        /// To gain panorama sight assuming the resizing space is too small and the source video carries uniform visual activities all over the video space (like peaceful pond in early morning).
        /// </summary>
        ar_PanScan 
    };
}
