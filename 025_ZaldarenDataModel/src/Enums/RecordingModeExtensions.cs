namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Maps recording modes to fixed analytics labels.
    /// </summary>
    public static class RecordingModeExtensions
    {
        /// <summary>
        ///     Converts this <see cref="RecordingMode" /> to a slug-like
        ///     string appropriate for using with analytics.
        /// </summary>
        /// <remarks>
        ///     This method is intended for internal use only.  It is <b>not</b> meant to be displayed in the UI.
        /// </remarks>
        /// <param name="mode">The <see cref="RecordingMode" />.</param>
        /// <returns>
        ///     A slug, suitable for use with analytics.
        /// </returns>
        public static string AnalyticsString(this RecordingMode mode)
        {
            // These strings are sent as analytics identifiers, so changing one breaks continuity
            // with data already recorded.
            switch (mode)
            {
                case RecordingMode.None:
                    return "none-mode";
                case RecordingMode.View:
                    return "view-mode";
                case RecordingMode.Try:
                    return "try-mode";
                case RecordingMode.Test:
                    return "test-mode";
                case RecordingMode.Video:
                    // The Video mode is reported as "single-slide" rather than as a name derived
                    // from "video".
                    return "single-slide";
                default:
                    // An unknown mode gives an empty string and never throws, so analytics code is
                    // not interrupted.
                    return string.Empty;
            }
        }
    }
}
