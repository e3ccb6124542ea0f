/*
 * Property keys for accessibility events, together with value vocabularies for some of those keys.
 * The keys fall into four groups: issue identity, checker breadcrumb navigation, closed-caption
 * export and 360 media. The breadcrumb target key and the 360 media type key each have a nested
 * class of allowed values with the same name.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned accessibility Mixpanel property names.
    /// </summary>
    public static class StandardAccessibilityAnalyticsProperties
    {
        /// <summary>
        /// Same string as the ProjectId keys in the localization and AI property classes, so all
        /// three write the same property.
        /// </summary>
        public const string ProjectId = "project_id";

        public const string AccessibilityIssueCode = "accessibility_issue_code";
        public const string AccessibilityIssueShortName = "accessibility_issue_short_name";

        public const string AccCheckerBreadcrumbNavigationTarget = "acc_checker_breadcrumb_navigation_target";

        public const string ClosedCaptionsExportFormat = "closed_captions_export_format";
        public const string ClosedCaptionsExportOutputStructure = "closed_captions_export_output_structure";
        public const string ClosedCaptionsExportLanguage = "closed_captions_export_language";
        /// <summary>
        /// Three count keys describe one export batch: targets, exported captions and failures.
        /// </summary>
        public const string ClosedCaptionsExportTargetCount = "closed_captions_export_target_count";
        public const string ClosedCaptionsExportExportedCount = "closed_captions_export_exported_count";
        public const string ClosedCaptionsExportFailureCount = "closed_captions_export_failure_count";
        public const string ClosedCaptionsExportDurationMs = "closed_captions_export_duration_ms";

        public const string ThreeSixtyMediaType = "three_sixty_media_type";
    }

    /// <summary>
    /// Stable standard-owned accessibility property value vocabularies.
    /// </summary>
    public static class StandardAccessibilityAnalyticsPropertyValues
    {
        /// <summary>
        /// The nested class has the same name as the key constant, so qualify it with its outer
        /// class to reach the values.
        /// </summary>
        public static class AccCheckerBreadcrumbNavigationTarget
        {
            public const string None = "none";
            public const string Shape = "shape";
            public const string Slide = "slide";
            public const string Scene = "scene";
            public const string Player = "player";
            public const string Project = "project";
        }

        public static class ThreeSixtyMediaType
        {
            /// <summary>
            /// Same lower-case strings as the image and video issue types in
            /// LocalizationAnalyticsProperties.
            /// </summary>
            public const string Image = "image";
            public const string Video = "video";
        }
    }
}
