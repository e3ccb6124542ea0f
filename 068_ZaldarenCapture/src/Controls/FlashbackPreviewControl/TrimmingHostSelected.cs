namespace Zaldaren.Capture.Controls.FlashbackPreviewControl
{
    /// <summary>
    /// Represents which trim that is being shown
    /// </summary>
    public enum TrimmingHostSelected
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// The start frame
        /// </summary>
        StartFrame,

        /// <summary>
        /// The end frame
        /// </summary>
        EndFrame,

        /// <summary>
        /// The single frame used for callouts
        /// </summary>
        SingleFrame
    }
}
