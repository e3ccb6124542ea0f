namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned event names for font replacement and normalization workflows.
    /// </summary>
    public static class StandardFontUsageAnalyticsEvents
    {
        /// <summary>
        /// Event names are Title Case with spaces, matching the other event vocabularies.
        /// </summary>
        public const string FindAndReplaceFontsDialogOpened = "Find And Replace Fonts Dialog Opened";
        public const string FontReplacementStarted = "Font Replacement Started";
    }
}
