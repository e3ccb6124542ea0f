namespace VidGrab
{
    /// <summary>
    /// Authentication type specifier.
    /// </summary>
    public enum TAuthenticationType
    {
        /// <summary>
        /// common authentication request from publishing point
        /// </summary>
        at_PublishingPoint, 
        /// <summary>
        /// common authentication request from network camera
        /// </summary>
        at_IPCamera,
        /// <summary>
        /// common authentication request from streaming URL
        /// </summary>
        at_StreamingUrl
    };
}
