namespace VidGrab
{
    /// <summary>
    /// Specifies state of the IFilterGraph object. This is a read-only value.
    /// </summary>
    public enum TGraphState
    {
        /// <summary>
        /// Explicit values fix the numbers regardless of declaration order.
        /// </summary>
        gs_Stopped=0,
        gs_Paused=1,
        gs_Running=2
    };
}
