/*
 * Screen recorder event names, and the setting-name strings that Settings Changed events report.
 * Event names are Title Case with spaces, while setting names are snake_case.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned event names for screen recorder analytics.
    /// </summary>
    public static class StandardScreenRecorderAnalyticsEvents
    {
        /// <summary>
        /// Recorder-level events come first (launched, closed, settings changed), then
        /// recording-level events from started through feedback submitted.
        /// </summary>
        public const string ScreenRecorderLaunched = "Screen Recorder Launched";
        public const string ScreenRecorderClosed = "Screen Recorder Closed";
        public const string ScreenRecorderSettingsChanged = "Screen Recorder Settings Changed";
        public const string ScreenRecordingStarted = "Screen Recording Started";
        public const string ScreenRecordingCompleted = "Screen Recording Completed";
        public const string ScreenRecordingCancelled = "Screen Recording Cancelled";
        public const string ScreenRecordingRestarted = "Screen Recording Restarted";
        public const string ScreenRecordingFailed = "Screen Recording Failed";
        public const string ScreenRecordingReviewed = "Screen Recording Reviewed";
        public const string ScreenRecordingFeedbackSubmitted = "Screen Recording Feedback Submitted";
    }

    /// <summary>
    /// Item setting names used by screen recorder Settings Changed events.
    /// </summary>
    public static class StandardScreenRecorderAnalyticsSettingNames
    {
        /// <summary>
        /// Plain string constants rather than an enum, so a new setting name is added by adding a
        /// constant here.
        /// </summary>
        public const string CaptureBackend = "capture_backend";
        public const string VideoCodec = "video_codec";
        public const string FrameRate = "frame_rate";
        public const string StopShortcut = "stop_shortcut";
        public const string ExcludeFromScreenCapture = "exclude_from_screen_capture";
    }
}
