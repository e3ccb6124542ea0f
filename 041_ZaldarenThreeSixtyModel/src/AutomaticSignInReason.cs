/*
 * Collects the reason strings for an automatic sign-in as constants.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public static class AutomaticSignInReason
    {
        /// <summary>
        /// The values are free-form text with mixed case and spaces, so compare them exactly as
        /// written.
        /// </summary>
        public const string Broadcast = "broadcast";
        public const string CheckForUpdates = "check for updates";
        public const string DesktopAppStarted = "DesktopApp started";
        public const string Reconnect = "reconnect";
        public const string Retry = "retry";
        public const string ScheduledSignIn = "scheduled sign-in";
        public const string SessionChanged = "session changed";
        public const string Unknown = "unknown";
    }
}
