/*
 * Event names for AI features, written as Title Case strings with spaces. They cover avatars,
 * actions on AI content, prompts and responses, task launch and close, the tutor and voices. They
 * also include generic search, filter and dropdown interactions.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned AI feature event names.
    /// </summary>
    public static class StandardAiAnalyticsEvents
    {
        public const string AiAvatarsPublish = "AI Avatars Publish";
        public const string AiAvatarWatermarkRemoved = "AI Avatar Watermark Removed";
        public const string AiAvatarWatermarkSweep = "AI Avatar Watermark Sweep";
        public const string AiContentCopied = "AI Content Copied";
        public const string AiContentInserted = "AI Content Inserted";
        public const string AiContentPreviewed = "AI Content Previewed";
        public const string AiContentSaved = "AI Content Saved";
        /// <summary>
        /// The identifier says DocUrls, but the event string says Documentation Sources, so search
        /// dashboards by the string.
        /// </summary>
        public const string AiDocUrlsPresented = "AI Documentation Sources Presented";
        public const string AiShowMeHighlightPresented = "AI Show Me Highlight Presented";
        public const string AiPromptSubmitted = "AI Prompt Submitted";
        public const string AiResponseCancelled = "AI Response Cancelled";
        public const string AiResponseGenerated = "AI Response Generated";
        public const string AiTaskClosed = "AI Task Closed";
        public const string AiTaskLaunched = "AI Task Launched";
        public const string AiTriggerChanged = "AI Trigger Changed";
        public const string AiTutorPublish = "AI Tutor Publish";
        public const string AiTutorToggled = "AI Tutor Toggled";
        /// <summary>
        /// Unlike the other events here, these four names have no AI prefix. The properties class
        /// has matching Dropdown, Filter and Search key groups.
        /// </summary>
        public const string DropdownOpened = "Dropdown Opened";
        public const string FilterApplied = "Filter Applied";
        public const string SearchItemSelected = "Search Item Selected";
        public const string SearchStarted = "Search Started";
        public const string VoiceAdded = "Voice Added";
        public const string VoiceRemoved = "Voice Removed";
    }
}
