namespace Zaldaren.Capture.Forms.ScreenRegion
{
    /// <summary>
    /// Represents the state of the recordingcontrols.
    /// </summary>
    public enum RecordingControlsState
    {
        /// <summary>
        /// The user hasnt clicked the record button yet.
        /// </summary>
        PreRecording,

        /// <summary>
        /// The 3, 2, 1 timer has begun.
        /// </summary>
        Countdown,

        /// <summary>
        /// We are actively recording the screen.
        /// </summary>
        Recording,
    }
}
