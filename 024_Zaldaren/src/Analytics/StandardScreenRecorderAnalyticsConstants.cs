/*
 * Defines the vocabulary for screen-recorder analytics: one static class of snake_case property
 * keys and one of allowed string values, grouped into nested static classes that mostly share a
 * name with the key they fill. A caller takes a key from the first class and, where the property
 * is categorical, a value from the matching nested class of the second. Numeric and flag
 * properties such as frame rate, sizes or counts have no value class here. Every member is a const
 * string, so nothing holds state and no call order applies.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Analytics
{
    /// <summary>
    /// Keys are lowercase snake_case, and by naming convention the suffixes _ms and _bytes label
    /// the unit, as in recording_duration_ms and output_file_bytes, while _count names mark
    /// tallies.
    /// </summary>
    public static class StandardScreenRecorderAnalyticsProperties
    {
        public const string StartedByStoryline = "started_by_storyline";
        public const string HostSessionId = "host_session_id";
        /// <summary>
        /// One of three distinct session identifier keys, alongside host_session_id and
        /// recording_session_id, so each scope is reported under its own property.
        /// </summary>
        public const string StorylineSessionId = "storyline_session_id";
        public const string RecordingSessionId = "recording_session_id";
        public const string IdentityResolved = "identity_resolved";
        public const string HevcSupported = "hevc_supported";
        public const string CaptureTargetKind = "capture_target_kind";
        /// <summary>
        /// The nested value class whose name matches this key is RegionSource, without the Capture
        /// prefix, holding slide_size and custom.
        /// </summary>
        public const string CaptureRegionSource = "capture_region_source";
        public const string CaptureBackend = "capture_backend";
        public const string VideoCodec = "video_codec";
        public const string FrameRate = "frame_rate";
        public const string CursorShown = "cursor_shown";
        public const string MicIncluded = "mic_included";
        public const string SystemAudioIncluded = "system_audio_included";
        public const string InteractionCaptureEnabled = "interaction_capture_enabled";
        public const string InteractionScreenshotsEnabled = "interaction_screenshots_enabled";
        public const string CountdownSeconds = "countdown_seconds";
        public const string DisplayCount = "display_count";
        public const string CaptureWidth = "capture_width";
        public const string CaptureHeight = "capture_height";
        public const string EncoderSizeAttempts = "encoder_size_attempts";
        public const string FrameScaled = "frame_scaled";
        public const string DisplayScale = "display_scale";
        public const string RecordingDurationMs = "recording_duration_ms";
        public const string OutputWidth = "output_width";
        public const string OutputHeight = "output_height";
        public const string OutputFileBytes = "output_file_bytes";
        public const string ScreenshotCount = "screenshot_count";
        public const string InteractionEventCount = "interaction_event_count";
        public const string StopReason = "stop_reason";
        public const string SentToStoryline = "sent_to_storyline";
        public const string RecordingOutcome = "recording_outcome";
        public const string PauseCount = "pause_count";
        public const string PausedDurationMs = "paused_duration_ms";
        public const string CancelStage = "cancel_stage";
        public const string FailureStage = "failure_stage";
        public const string FailureReason = "failure_reason";
        public const string SettingName = "setting_name";
        public const string SettingValue = "setting_value";
        public const string ReviewOutcome = "review_outcome";
        public const string ImportDestination = "import_destination";
        public const string RecordedAgain = "recorded_again";
        public const string FeedbackRating = "feedback_rating";
        public const string FeedbackReason = "feedback_reason";
        public const string FeedbackDetails = "feedback_details";
        public const string FeedbackSource = "feedback_source";
        public const string ContactConsent = "contact_consent";
        public const string NewRecording = "new_recording";

        /// <summary>
        /// These three keys are declared as a group of their own after the per-recording keys, with
        /// attempted and completed recordings kept as two separate counts.
        /// </summary>
        public const string RecorderSessionDurationMs = "recorder_session_duration_ms";
        public const string RecordingsAttemptedCount = "recordings_attempted_count";
        public const string RecordingsCompletedCount = "recordings_completed_count";
    }

    /// <summary>
    /// Each nested class is a closed set of values for one categorical property. The nested class
    /// CancelStage and the key constant CancelStage live in different outer classes, so both names
    /// coexist: StandardScreenRecorderAnalyticsProperties.CancelStage is the key "cancel_stage",
    /// and StandardScreenRecorderAnalyticsPropertyValues.CancelStage.Countdown is the value
    /// "countdown".
    /// </summary>
    public static class StandardScreenRecorderAnalyticsPropertyValues
    {
        public static class CancelStage
        {
            public const string SetupDialog = "setup_dialog";
            public const string RegionSelection = "region_selection";
            public const string Countdown = "countdown";
            /// <summary>
            /// The string "capture_start" also appears in FailureStage, so the value alone does not
            /// tell a cancel from a failure; the key it is sent under does.
            /// </summary>
            public const string CaptureStart = "capture_start";
            public const string DuringRecording = "during_recording";
        }

        public static class CaptureBackend
        {
            public const string WindowsGraphicsCapture = "windows_graphics_capture";
            public const string GdiBitBlt = "gdi_bit_blt";
        }

        public static class CaptureTargetKind
        {
            public const string UnknownDisplay = "unknown_display";
            public const string Window = "window";
            public const string Monitor = "monitor";
            public const string Region = "region";
        }

        public static class FailureStage
        {
            public const string Setup = "setup";
            public const string CaptureStart = "capture_start";
            public const string Capture = "capture";
            public const string Finalize = "finalize";
        }

        public static class FeedbackRating
        {
            /// <summary>
            /// Only these two ratings are defined, so the rating is a binary choice rather than a
            /// scale.
            /// </summary>
            public const string Positive = "positive";
            public const string Negative = "negative";
        }

        public static class FeedbackReason
        {
            public const string VideoQualityUnusable = "video_quality_unusable";
            public const string AudioQualityUnusable = "audio_quality_unusable";
            public const string MissingFeatures = "missing_features";
            public const string TooSlow = "too_slow";
            public const string Other = "other";
        }

        public static class FeedbackSource
        {
            public const string ImportDialog = "import_dialog";
            public const string Stage = "stage";
        }

        public static class ImportDestination
        {
            public const string CurrentSlide = "current_slide";
            public const string NewSlide = "new_slide";
            public const string NewScene = "new_scene";
        }

        public static class RecordingOutcome
        {
            public const string Saved = "saved";
            /// <summary>
            /// "discarded" is also a ReviewOutcome value; the two sets share this string but belong
            /// to different keys.
            /// </summary>
            public const string Discarded = "discarded";
            public const string SessionEnded = "session_ended";
        }

        public static class RegionSource
        {
            public const string SlideSize = "slide_size";
            public const string Custom = "custom";
        }

        public static class ReviewOutcome
        {
            public const string Inserted = "inserted";
            public const string SavedForLater = "saved_for_later";
            public const string Discarded = "discarded";
        }

        public static class StopReason
        {
            public const string UserStopped = "user_stopped";
            public const string StopHotkey = "stop_hotkey";
            public const string TargetWindowClosed = "target_window_closed";
            public const string TargetDisplayDisconnected = "target_display_disconnected";
            public const string AudioDeviceDisconnected = "audio_device_disconnected";
            public const string CaptureTerminated = "capture_terminated";
        }

        /// <summary>
        /// Each key combination is written as lowercase snake_case words, for example Alt+Shift+R
        /// becomes "alt_shift_r".
        /// </summary>
        public static class StopShortcut
        {
            public const string AltShiftR = "alt_shift_r";
            public const string ControlShiftF9 = "control_shift_f9";
            public const string Escape = "escape";
        }

        public static class VideoCodec
        {
            /// <summary>
            /// H265 is the codec also known as HEVC, which is the subject of the hevc_supported
            /// key.
            /// </summary>
            public const string H264 = "h264";
            public const string H265 = "h265";
        }
    }
}
