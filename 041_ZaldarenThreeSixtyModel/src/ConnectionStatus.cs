namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Tells us how connected we are to the Zaldaren Core Services
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Disconnected is the default value.
        /// </summary>
        Disconnected,
        Unavailable,
        Connected,
        /// <summary>
        /// The service answered with an error.
        /// </summary>
        ConnectionError,
        /// <summary>
        /// Connecting was given up after its retries.
        /// </summary>
        ExceededRetries,
        /// <summary>
        /// The service asked for a captcha, which a client cannot answer.
        /// </summary>
        CaptchaBlocked,
        Down = Unavailable,
        Up = Connected,
        Online = Connected,
        NoInternetConnection = Disconnected,
        NoServiceConnection = Unavailable,
        Offline = Disconnected
    }
}
