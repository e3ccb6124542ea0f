namespace VidGrab
{
    /// <summary>
    ///Application Priority. Some of the applications require higher application priority at the time of start up.
    /// </summary>
    public enum TApplicationPriority
    {
        /// <summary>
        /// Normal application priority. This must be used under all circumstances, if the higher priority level is not really required.
        /// </summary>
        ap_default,
        /// <summary>
        /// To specify the idle application priority.
        /// </summary>
        ap_idle,
        /// <summary>
        /// To specify the normal application priority. This must be used under all circumstances, if the higher priority level is not really required.
        /// </summary>
        ap_normal,
        /// <summary>
        /// To specify the high priority level. ASF Streaming Client and Server requires this level for flawless streaming.  Using this priority level causes exclusion of execution of other running application until the VidGrab finishes the high priority level process. Using this priority at application level, thereby, may not yield the experience you want. Always confirm your target platform. For example, the Asf Streaming Server component requires Admin privilege to set the High priority level for jitter-free ASF streaming.
        /// </summary>
        ap_high,
        /// <summary>
        /// To specify the highest priority level assuming that the system is running only VidGrab at the time of execution.
        /// </summary>
        ap_realtime // for audio only server where streaming at really low bitrate and server requires really high performance (like radio station)
    };
}
