namespace Zaldaren.Enums
{
    /// <summary>
    /// Panel media volume
    /// </summary>
    public enum MarkerMessageDataPanelMediaVolume
    {
        /// <summary>
        /// Medium
        /// </summary>
        Medium = 0,

        /// <summary>
        /// Low
        /// </summary>
        Low = 1,

        /// <summary>
        /// High
        /// </summary>
        High = 2,

        /// <summary>
        /// Muted
        /// </summary>
        Mute = 3,
    }
}
