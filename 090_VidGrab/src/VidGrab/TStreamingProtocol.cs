namespace VidGrab
{
    /// <summary>
    /// Information regarding specification of streaming protocol type.
    /// </summary>
    public enum TStreamingProtocol
    {
        /// <summary>
        /// Streaming protocol will be established over TCP.
        /// </summary>
        sp_TCP,
        /// <summary>
        /// Streaming protocol will be established over UDP.
        /// </summary>
        sp_UDP,
        /// <summary>
        /// Streaming protocol will be established over HTTP.
        /// </summary>
        sp_HTTP,
        /// <summary>
        /// Streaming protocol will be established over HTTPS.
        /// </summary>
        sp_HTTPS
    };
}
