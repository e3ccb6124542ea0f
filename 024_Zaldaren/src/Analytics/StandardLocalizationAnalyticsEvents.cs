/*
 * Collects localization-related analytics event names as compile-time string constants, so callers
 * share one spelling for each event; unlike the snake_case property keys elsewhere in this
 * namespace, these values are title-case phrases with spaces.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Analytics
{
    public static class StandardLocalizationAnalyticsEvents
    {
        #region Events
        /// <summary>
        /// Being const, each value is copied into referencing assemblies at compile time, so
        /// changing a string here only reaches code that is rebuilt against it.
        /// </summary>
        public const string LocalizableContentUnits = "Storyline Localizable Content Units";
        public const string LocalizableLayoutResolvedIssue = "Storyline Layout Resolved Issue";
        public const string LayoutBulkAction = "Storyline Layout Bulk Action";
        public const string LayoutIssueFinderFeedback = "Layout Issue Finder Feedback";
        public const string LocalizationCsatSurveyFeedback = "Localization Csat Survey Feedback";
        public const string LocalizationCsatSurveyViewed = "Localization Csat Survey Viewed";
        public const string LocalizationCsatSurveySkipped = "Localization Csat Survey Skipped";
        public const string DemoFileOpened = "Localization Demo File Opened";
        public const string PublishCreditDialogResolved = "Publish Credit Dialog Resolved";
        public const string NovaCreditGateEvaluated = "Nova Credit Gate Evaluated";
        public const string MediaTranslationSettingChanged = "Media Translation Setting Changed";
        #endregion Events
    }
}
