/*
 * Collects the script strings and names shared with the page that hosts the video. Entries
 * containing {0} are composite format strings for string.Format. LoadVideoJavaScript inserts its
 * argument as-is between double quotes.
 */
namespace Zaldaren.Video.Chromium
{
    internal static class Contract
    {
        public const string VideoEventsCallbackName = "VideoEventsCallback";

        public const string LoadVideoJavaScript = "window.video.loadVideo(\"{0}\");";
        public const string PlayVideoJavaScript = "window.video.playVideo();";
        public const string PauseVideoJavaScript = "window.video.pauseVideo();";
        public const string SeekVideoJavaScript = "window.video.seekVideo({0});";
        public const string EnableBuiltInVideoControlsJavaScript = "window.video.enableBuiltInVideoControls();";
        /// <summary>
        /// Holds only the function path, with no call parentheses or arguments, unlike the script
        /// entries above.
        /// </summary>
        public const string InitializeExternalControlsMethod = "window.video.initializeExternalVideoControls";
        public const string SetVolumeJavaScript = "window.video.setVolume({0});";
        public const string SetPlayEventDelayMs = "window.video.setPlayEventDelayMs({0})";
        public const string SetResetAtEnd = "window.video.setResetAtEnd({0});";

        /// <summary>
        /// Computed once during type initialization, from the file name Video.html through
        /// ChromiumHelper.
        /// </summary>
        public static readonly string HtmlFilePath = ChromiumHelper.GetFilePath("Video.html");
    }
}
