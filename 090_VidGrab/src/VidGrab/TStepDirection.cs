namespace VidGrab
{
    /// <summary>
    /// Specifies the direction of stepping one frame.
    /// </summary>
    public enum TStepDirection
    {
        /// <summary>
        /// To specify backward step
        /// </summary>
        sd_Backward,			
        /// <summary>
        /// To specify forward step
        /// </summary>
        sd_Foreward			
    };
}
