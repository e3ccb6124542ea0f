namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// The state of the region picker.
    /// </summary>
    public enum RecordingRegionPickerState
    {
        /// <summary>
        /// Not selecting a region, just playing.
        /// </summary>
        None,

        /// <summary>
        /// UI is selecting the region.
        /// </summary>
        SelectingRegion,

        /// <summary>
        /// Scheduled the timer.
        /// </summary>
        PreShowingCountdown,

        /// <summary>
        /// The UI is counting down.
        /// </summary>
        ShowingCountdown,

        /// <summary>
        /// The UI is now showing the end component
        /// </summary>
        Recording,

        /// <summary>
        /// The UI is saving the file to disk
        /// </summary>
        Saving,

        /// <summary>
        /// The UI is paused.
        /// </summary>
        Paused
    }
}
