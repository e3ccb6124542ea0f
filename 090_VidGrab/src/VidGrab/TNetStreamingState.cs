namespace VidGrab
{
    /// <summary>
    /// Specifies state of ASF/WMV streaming server or client.
    /// </summary>
    public enum TNetStreamingState
    {
        /// <summary>
        /// Streaming server/client is initially suspended.
        /// </summary>
        nss_Suspended,
        /// <summary>
        /// Streaming server/client is now accessing/listening.
        /// </summary>
        nss_Accessing,
        /// <summary>
        /// Streaming server/client is now in standby mode.
        /// </summary>
        nss_Standby,
        /// <summary>
        /// Streaming server/client is now playing/broadcasting.
        /// </summary>
        nss_Playing
    };
}
