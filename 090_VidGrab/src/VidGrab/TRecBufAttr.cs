namespace VidGrab
{
    /// <summary>
    /// To specify properties of the TV tuner when configuring capture settings for video capture devices. 
    /// </summary>
    public enum TRecBufAttr
    {
        /// <summary>
        /// To specify range of tuning space. Use this setting with read operation only.
        /// </summary>
        rb_AvailableNumRange,
        /// <summary>
        /// To specify the frequency when 'Auto Tune' command(ie Channel_Increase) is issued.
        /// </summary>
        rb_TuningChannel,
        /// <summary>
        /// To specify the wait time until a signal is available.
        /// </summary>
        rb_TuneDelay,
        /// <summary>
        /// To specify the type of frequency you want to adjust that may conflict with other adjustment ways. It must be used together with OverrideFrequency method.
        /// </summary>
        rb_LookForMediaType,
        /// <summary>
        /// Manual adjustment of full compatibility between a timecode and the signal.
        /// </summary>
        rb_LockInMediaTypes
    };
}
