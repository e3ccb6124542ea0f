/*
 * Holds three accessibility event names as Title Case strings with spaces, unlike the snake_case
 * keys in the companion properties class.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned accessibility event names.
    /// </summary>
    public static class StandardAccessibilityAnalyticsEvents
    {
        public const string AccCheckerBreadcrumbClicked = "Acc Checker Breadcrumb Clicked";
        public const string ClosedCaptionsBulkExported = "Closed Captions Bulk Exported";
        /// <summary>
        /// The identifier spells out ThreeSixty, but the event string begins with the digits 360.
        /// </summary>
        public const string ThreeSixtyMediaAiAltTextRequested = "360 Media AI Alt Text Requested";
    }
}
