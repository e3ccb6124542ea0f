namespace Zaldaren.Resources.Properties
{
    public partial class Resources
    {
        public static string KnownPlayerStringAccessibleVideoPause => ResourceManager.GetString("KnownPlayerStringAccessibleVideoPause", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoPictureInPicture => ResourceManager.GetString("KnownPlayerStringAccessibleVideoPictureInPicture", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoPlay => ResourceManager.GetString("KnownPlayerStringAccessibleVideoPlay", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoPlaybackSettings => ResourceManager.GetString("KnownPlayerStringAccessibleVideoPlaybackSettings", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoPlaybackSpeed => ResourceManager.GetString("KnownPlayerStringAccessibleVideoPlaybackSpeed", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoSettings => ResourceManager.GetString("KnownPlayerStringAccessibleVideoSettings", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoSettingsClose => ResourceManager.GetString("KnownPlayerStringAccessibleVideoSettingsClose", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoSpeedTitle => ResourceManager.GetString("KnownPlayerStringAccessibleVideoSpeedTitle", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoTranscript => ResourceManager.GetString("KnownPlayerStringAccessibleVideoTranscript", resourceCulture);
        
        public static string KnownPlayerStringAccessibleVideoVolume => ResourceManager.GetString("KnownPlayerStringAccessibleVideoVolume", resourceCulture);
        
        public static string KnownPlayerStringAccLocked => ResourceManager.GetString("KnownPlayerStringAccLocked", resourceCulture);
        
        public static string KnownPlayerStringAccMute => ResourceManager.GetString("KnownPlayerStringAccMute", resourceCulture);
        
        public static string KnownPlayerStringAccNext => ResourceManager.GetString("KnownPlayerStringAccNext", resourceCulture);
        
        public static string KnownPlayerStringAccNextVisual => ResourceManager.GetString("KnownPlayerStringAccNextVisual", resourceCulture);
        
        public static string KnownPlayerStringAccPause => ResourceManager.GetString("KnownPlayerStringAccPause", resourceCulture);
        
        public static string KnownPlayerStringAccPlay => ResourceManager.GetString("KnownPlayerStringAccPlay", resourceCulture);
        
        public static string KnownPlayerStringAccPrevious => ResourceManager.GetString("KnownPlayerStringAccPrevious", resourceCulture);
        
        public static string KnownPlayerStringAccPreviousVisual => ResourceManager.GetString("KnownPlayerStringAccPreviousVisual", resourceCulture);
        
        public static string KnownPlayerStringAccReplay => ResourceManager.GetString("KnownPlayerStringAccReplay", resourceCulture);
        
        public static string KnownPlayerStringAccSearchInput => ResourceManager.GetString("KnownPlayerStringAccSearchInput", resourceCulture);
        
        public static string KnownPlayerStringAccSettings => ResourceManager.GetString("KnownPlayerStringAccSettings", resourceCulture);
        
        public static string KnownPlayerStringAccSkipnavigation => ResourceManager.GetString("KnownPlayerStringAccSkipnavigation", resourceCulture);
        
        public static string KnownPlayerStringAccSubmit => ResourceManager.GetString("KnownPlayerStringAccSubmit", resourceCulture);
        
        public static string KnownPlayerStringAccTextShortcut => ResourceManager.GetString("KnownPlayerStringAccTextShortcut", resourceCulture);
        
        public static string KnownPlayerStringAccUnmute => ResourceManager.GetString("KnownPlayerStringAccUnmute", resourceCulture);
        
        public static string KnownPlayerStringAccVisited => ResourceManager.GetString("KnownPlayerStringAccVisited", resourceCulture);
        
        public static string KnownPlayerStringAltKey => ResourceManager.GetString("KnownPlayerStringAltKey", resourceCulture);
        
        public static string KnownPlayerStringAnd => ResourceManager.GetString("KnownPlayerStringAnd", resourceCulture);
        
        public static string KnownPlayerStringBackgroundAudioShortcut => ResourceManager.GetString("KnownPlayerStringBackgroundAudioShortcut", resourceCulture);
        
        public static string KnownPlayerStringBetween => ResourceManager.GetString("KnownPlayerStringBetween", resourceCulture);
        
        public static string KnownPlayerStringClear => ResourceManager.GetString("KnownPlayerStringClear", resourceCulture);
        
        public static string KnownPlayerStringClose => ResourceManager.GetString("KnownPlayerStringClose", resourceCulture);
        
        public static string KnownPlayerStringClosedCaptions => ResourceManager.GetString("KnownPlayerStringClosedCaptions", resourceCulture);
        
        public static string KnownPlayerStringClosedCaptionsShortcut => ResourceManager.GetString("KnownPlayerStringClosedCaptionsShortcut", resourceCulture);
        
        public static string KnownPlayerStringContinue => ResourceManager.GetString("KnownPlayerStringContinue", resourceCulture);
        
        public static string KnownPlayerStringCorrectChoice => ResourceManager.GetString("KnownPlayerStringCorrectChoice", resourceCulture);
        
        public static string KnownPlayerStringCorrectFeedbackTitle => ResourceManager.GetString("KnownPlayerStringCorrectFeedbackTitle", resourceCulture);
        
        public static string KnownPlayerStringCorrectResponse => ResourceManager.GetString("KnownPlayerStringCorrectResponse", resourceCulture);
        
        public static string KnownPlayerStringCtrlKey => ResourceManager.GetString("KnownPlayerStringCtrlKey", resourceCulture);
        
        public static string KnownPlayerStringDesktopStart => ResourceManager.GetString("KnownPlayerStringDesktopStart", resourceCulture);
        
        public static string KnownPlayerStringDialRangeDescription => ResourceManager.GetString("KnownPlayerStringDialRangeDescription", resourceCulture);
        
        public static string KnownPlayerStringDialRangeSeparator => ResourceManager.GetString("KnownPlayerStringDialRangeSeparator", resourceCulture);
        
        public static string KnownPlayerStringDisabledOrientation => ResourceManager.GetString("KnownPlayerStringDisabledOrientation", resourceCulture);
        
        public static string KnownPlayerStringEnableKeyboardShortcuts => ResourceManager.GetString("KnownPlayerStringEnableKeyboardShortcuts", resourceCulture);
        
        public static string KnownPlayerStringFilter => ResourceManager.GetString("KnownPlayerStringFilter", resourceCulture);
        
        public static string KnownPlayerStringFullscreenShortcut => ResourceManager.GetString("KnownPlayerStringFullscreenShortcut", resourceCulture);
        
        public static string KnownPlayerStringGlossary => ResourceManager.GetString("KnownPlayerStringGlossary", resourceCulture);
        
        public static string KnownPlayerStringIncorrectFeedbackTitle => ResourceManager.GetString("KnownPlayerStringIncorrectFeedbackTitle", resourceCulture);
        
        public static string KnownPlayerStringInvalidAnswer => ResourceManager.GetString("KnownPlayerStringInvalidAnswer", resourceCulture);
        
        public static string KnownPlayerStringInvalidAnswerText => ResourceManager.GetString("KnownPlayerStringInvalidAnswerText", resourceCulture);
        
        public static string KnownPlayerStringInvalidFeedbackTitle => ResourceManager.GetString("KnownPlayerStringInvalidFeedbackTitle", resourceCulture);
        
        public static string KnownPlayerStringIsEqualTo => ResourceManager.GetString("KnownPlayerStringIsEqualTo", resourceCulture);
        
        public static string KnownPlayerStringIsGreaterThan => ResourceManager.GetString("KnownPlayerStringIsGreaterThan", resourceCulture);
        
        public static string KnownPlayerStringIsGreaterThanOrEqualTo => ResourceManager.GetString("KnownPlayerStringIsGreaterThanOrEqualTo", resourceCulture);
        
        public static string KnownPlayerStringIsLessThan => ResourceManager.GetString("KnownPlayerStringIsLessThan", resourceCulture);
        
        public static string KnownPlayerStringIsLessThanOrEqualTo => ResourceManager.GetString("KnownPlayerStringIsLessThanOrEqualTo", resourceCulture);
        
        public static string KnownPlayerStringIsNotEqualTo => ResourceManager.GetString("KnownPlayerStringIsNotEqualTo", resourceCulture);
        
        public static string KnownPlayerStringKeyboardShortcutsToggleLabel => ResourceManager.GetString("KnownPlayerStringKeyboardShortcutsToggleLabel", resourceCulture);
        
        public static string KnownPlayerStringLauncherLaunch => ResourceManager.GetString("KnownPlayerStringLauncherLaunch", resourceCulture);
        
        public static string KnownPlayerStringLauncherNew => ResourceManager.GetString("KnownPlayerStringLauncherNew", resourceCulture);
        
        public static string KnownPlayerStringLmsGoodByeMessage => ResourceManager.GetString("KnownPlayerStringLmsGoodByeMessage", resourceCulture);
        
        public static string KnownPlayerStringMaximumAttemptsFeedBackTitle => ResourceManager.GetString("KnownPlayerStringMaximumAttemptsFeedBackTitle", resourceCulture);
        
        public static string KnownPlayerStringMaximumAttemptsText => ResourceManager.GetString("KnownPlayerStringMaximumAttemptsText", resourceCulture);
        
        public static string KnownPlayerStringMobileStart => ResourceManager.GetString("KnownPlayerStringMobileStart", resourceCulture);
        
        public static string KnownPlayerStringMuteShortcut => ResourceManager.GetString("KnownPlayerStringMuteShortcut", resourceCulture);
        
        public static string KnownPlayerStringNext => ResourceManager.GetString("KnownPlayerStringNext", resourceCulture);
        
        public static string KnownPlayerStringNextShortcut => ResourceManager.GetString("KnownPlayerStringNextShortcut", resourceCulture);
        
        public static string KnownPlayerStringNo => ResourceManager.GetString("KnownPlayerStringNo", resourceCulture);
        
        public static string KnownPlayerStringNotBetween => ResourceManager.GetString("KnownPlayerStringNotBetween", resourceCulture);
        
        public static string KnownPlayerStringOk => ResourceManager.GetString("KnownPlayerStringOk", resourceCulture);
        
        public static string KnownPlayerStringOr => ResourceManager.GetString("KnownPlayerStringOr", resourceCulture);
        
        public static string KnownPlayerStringOrdinalEighth => ResourceManager.GetString("KnownPlayerStringOrdinalEighth", resourceCulture);
        
        public static string KnownPlayerStringOrdinalFifth => ResourceManager.GetString("KnownPlayerStringOrdinalFifth", resourceCulture);
        
        public static string KnownPlayerStringOrdinalFirst => ResourceManager.GetString("KnownPlayerStringOrdinalFirst", resourceCulture);
        
        public static string KnownPlayerStringOrdinalFourth => ResourceManager.GetString("KnownPlayerStringOrdinalFourth", resourceCulture);
        
        public static string KnownPlayerStringOrdinalNinth => ResourceManager.GetString("KnownPlayerStringOrdinalNinth", resourceCulture);
        
        public static string KnownPlayerStringOrdinalSecond => ResourceManager.GetString("KnownPlayerStringOrdinalSecond", resourceCulture);
        
        public static string KnownPlayerStringOrdinalSeventh => ResourceManager.GetString("KnownPlayerStringOrdinalSeventh", resourceCulture);
        
        public static string KnownPlayerStringOrdinalSixth => ResourceManager.GetString("KnownPlayerStringOrdinalSixth", resourceCulture);
        
        public static string KnownPlayerStringOrdinalTenth => ResourceManager.GetString("KnownPlayerStringOrdinalTenth", resourceCulture);
        
        public static string KnownPlayerStringOrdinalThird => ResourceManager.GetString("KnownPlayerStringOrdinalThird", resourceCulture);
        
        public static string KnownPlayerStringOutline => ResourceManager.GetString("KnownPlayerStringOutline", resourceCulture);
        
        public static string KnownPlayerStringOutlineContainer => ResourceManager.GetString("KnownPlayerStringOutlineContainer", resourceCulture);
        
        public static string KnownPlayerStringPlaybackSpeedNormal => ResourceManager.GetString("KnownPlayerStringPlaybackSpeedNormal", resourceCulture);
        
        public static string KnownPlayerStringPlaybackSpeedTitle => ResourceManager.GetString("KnownPlayerStringPlaybackSpeedTitle", resourceCulture);
        
        public static string KnownPlayerStringPlayed => ResourceManager.GetString("KnownPlayerStringPlayed", resourceCulture);
        
        public static string KnownPlayerStringPlayPauseShortcut => ResourceManager.GetString("KnownPlayerStringPlayPauseShortcut", resourceCulture);
        
        public static string KnownPlayerStringPostQuizReviewFeedBackTitle => ResourceManager.GetString("KnownPlayerStringPostQuizReviewFeedBackTitle", resourceCulture);
        
        public static string KnownPlayerStringPrev => ResourceManager.GetString("KnownPlayerStringPrev", resourceCulture);
        
        public static string KnownPlayerStringPreviousShortcut => ResourceManager.GetString("KnownPlayerStringPreviousShortcut", resourceCulture);
        
        public static string KnownPlayerStringPrintPromptText => ResourceManager.GetString("KnownPlayerStringPrintPromptText", resourceCulture);
        
        public static string KnownPlayerStringPrintPromptTitle => ResourceManager.GetString("KnownPlayerStringPrintPromptTitle", resourceCulture);
        
        public static string KnownPlayerStringPrintResults => ResourceManager.GetString("KnownPlayerStringPrintResults", resourceCulture);
        
        public static string KnownPlayerStringProgressHour => ResourceManager.GetString("KnownPlayerStringProgressHour", resourceCulture);
        
        public static string KnownPlayerStringProgressHours => ResourceManager.GetString("KnownPlayerStringProgressHours", resourceCulture);
        
        public static string KnownPlayerStringProgressMinute => ResourceManager.GetString("KnownPlayerStringProgressMinute", resourceCulture);
        
        public static string KnownPlayerStringProgressMinutes => ResourceManager.GetString("KnownPlayerStringProgressMinutes", resourceCulture);
        
        public static string KnownPlayerStringProgressSecond => ResourceManager.GetString("KnownPlayerStringProgressSecond", resourceCulture);
        
        public static string KnownPlayerStringProgressSeconds => ResourceManager.GetString("KnownPlayerStringProgressSeconds", resourceCulture);
        
        public static string KnownPlayerStringReplayShortcut => ResourceManager.GetString("KnownPlayerStringReplayShortcut", resourceCulture);
        
        public static string KnownPlayerStringResources => ResourceManager.GetString("KnownPlayerStringResources", resourceCulture);
        
        public static string KnownPlayerStringRestart => ResourceManager.GetString("KnownPlayerStringRestart", resourceCulture);
        
        public static string KnownPlayerStringResultsFeedBackTitle => ResourceManager.GetString("KnownPlayerStringResultsFeedBackTitle", resourceCulture);
        
        public static string KnownPlayerStringResume => ResourceManager.GetString("KnownPlayerStringResume", resourceCulture);
        
        public static string KnownPlayerStringResumeClassicPlayer => ResourceManager.GetString("KnownPlayerStringResumeClassicPlayer", resourceCulture);
        
        public static string KnownPlayerStringResumePlayerText => ResourceManager.GetString("KnownPlayerStringResumePlayerText", resourceCulture);
        
        public static string KnownPlayerStringRetryQuiz => ResourceManager.GetString("KnownPlayerStringRetryQuiz", resourceCulture);
        
        public static string KnownPlayerStringReview => ResourceManager.GetString("KnownPlayerStringReview", resourceCulture);
        
        public static string KnownPlayerStringReviewQuiz => ResourceManager.GetString("KnownPlayerStringReviewQuiz", resourceCulture);
        
        public static string KnownPlayerStringReviewSurvey => ResourceManager.GetString("KnownPlayerStringReviewSurvey", resourceCulture);
        
        public static string KnownPlayerStringSearch => ResourceManager.GetString("KnownPlayerStringSearch", resourceCulture);
        
        public static string KnownPlayerStringSearchIn => ResourceManager.GetString("KnownPlayerStringSearchIn", resourceCulture);
        
        public static string KnownPlayerStringSearchResultFound => ResourceManager.GetString("KnownPlayerStringSearchResultFound", resourceCulture);
        
        public static string KnownPlayerStringSearchResults => ResourceManager.GetString("KnownPlayerStringSearchResults", resourceCulture);
        
        public static string KnownPlayerStringSearchResultsFound => ResourceManager.GetString("KnownPlayerStringSearchResultsFound", resourceCulture);
        
        public static string KnownPlayerStringSearchToggle => ResourceManager.GetString("KnownPlayerStringSearchToggle", resourceCulture);
        
        public static string KnownPlayerStringSelect => ResourceManager.GetString("KnownPlayerStringSelect", resourceCulture);
        
        public static string KnownPlayerStringSelectAnOption => ResourceManager.GetString("KnownPlayerStringSelectAnOption", resourceCulture);
        
        public static string KnownPlayerStringShiftKey => ResourceManager.GetString("KnownPlayerStringShiftKey", resourceCulture);
        
        public static string KnownPlayerStringShortcutActionHeader => ResourceManager.GetString("KnownPlayerStringShortcutActionHeader", resourceCulture);
        
        public static string KnownPlayerStringShortcutHelp => ResourceManager.GetString("KnownPlayerStringShortcutHelp", resourceCulture);
        
        public static string KnownPlayerStringShortcutShortcutHeader => ResourceManager.GetString("KnownPlayerStringShortcutShortcutHeader", resourceCulture);
        
        public static string KnownPlayerStringShortcutTitle => ResourceManager.GetString("KnownPlayerStringShortcutTitle", resourceCulture);
        
        public static string KnownPlayerStringShortcutToggleZoom => ResourceManager.GetString("KnownPlayerStringShortcutToggleZoom", resourceCulture);
        
        public static string KnownPlayerStringSidebarToggle => ResourceManager.GetString("KnownPlayerStringSidebarToggle", resourceCulture);
        
        public static string KnownPlayerStringSlideProgress => ResourceManager.GetString("KnownPlayerStringSlideProgress", resourceCulture);
        
        public static string KnownPlayerStringSliderRangeDescription => ResourceManager.GetString("KnownPlayerStringSliderRangeDescription", resourceCulture);
        
        public static string KnownPlayerStringSliderRangeSeparator => ResourceManager.GetString("KnownPlayerStringSliderRangeSeparator", resourceCulture);
        
        public static string KnownPlayerStringSlideTextChk => ResourceManager.GetString("KnownPlayerStringSlideTextChk", resourceCulture);
        
        public static string KnownPlayerStringStreamingVideoLocalPlaybackLearnMore => ResourceManager.GetString("KnownPlayerStringStreamingVideoLocalPlaybackLearnMore", resourceCulture);
        
        public static string KnownPlayerStringStreamingVideoLocalPlaybackRepublish => ResourceManager.GetString("KnownPlayerStringStreamingVideoLocalPlaybackRepublish", resourceCulture);
        
        public static string KnownPlayerStringStreamingVideoLocalPlaybackTitle => ResourceManager.GetString("KnownPlayerStringStreamingVideoLocalPlaybackTitle", resourceCulture);
        
        public static string KnownPlayerStringSubmit => ResourceManager.GetString("KnownPlayerStringSubmit", resourceCulture);
        
        public static string KnownPlayerStringSubmitShortcut => ResourceManager.GetString("KnownPlayerStringSubmitShortcut", resourceCulture);
        
        public static string KnownPlayerStringTerms => ResourceManager.GetString("KnownPlayerStringTerms", resourceCulture);
        
        public static string KnownPlayerStringTextEntryDefaultText => ResourceManager.GetString("KnownPlayerStringTextEntryDefaultText", resourceCulture);
        
        public static string KnownPlayerStringThankYouFeedbackTitle => ResourceManager.GetString("KnownPlayerStringThankYouFeedbackTitle", resourceCulture);
        
        public static string KnownPlayerStringThankYouText => ResourceManager.GetString("KnownPlayerStringThankYouText", resourceCulture);
        
        public static string KnownPlayerStringThatsInCorrectText => ResourceManager.GetString("KnownPlayerStringThatsInCorrectText", resourceCulture);
        
        public static string KnownPlayerStringThreeImageAudio => ResourceManager.GetString("KnownPlayerStringThreeImageAudio", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCameraDown => ResourceManager.GetString("KnownPlayerStringThreeImageCameraDown", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCameraLeft => ResourceManager.GetString("KnownPlayerStringThreeImageCameraLeft", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCameraRight => ResourceManager.GetString("KnownPlayerStringThreeImageCameraRight", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCameraUp => ResourceManager.GetString("KnownPlayerStringThreeImageCameraUp", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCountOfTotal => ResourceManager.GetString("KnownPlayerStringThreeImageCountOfTotal", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCountOfTotalItemsVisited => ResourceManager.GetString("KnownPlayerStringThreeImageCountOfTotalItemsVisited", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCountOfTotalItemVisited => ResourceManager.GetString("KnownPlayerStringThreeImageCountOfTotalItemVisited", resourceCulture);
        
        public static string KnownPlayerStringThreeImageCountOfTotalVisited => ResourceManager.GetString("KnownPlayerStringThreeImageCountOfTotalVisited", resourceCulture);
        
        public static string KnownPlayerStringThreeImageGuided => ResourceManager.GetString("KnownPlayerStringThreeImageGuided", resourceCulture);
        
        public static string KnownPlayerStringThreeImageHotspot => ResourceManager.GetString("KnownPlayerStringThreeImageHotspot", resourceCulture);
        
        public static string KnownPlayerStringThreeImageInstructions => ResourceManager.GetString("KnownPlayerStringThreeImageInstructions", resourceCulture);
        
        public static string KnownPlayerStringThreeImageInteraction => ResourceManager.GetString("KnownPlayerStringThreeImageInteraction", resourceCulture);
        
        public static string KnownPlayerStringThreeImageInteractionFree => ResourceManager.GetString("KnownPlayerStringThreeImageInteractionFree", resourceCulture);
        
        public static string KnownPlayerStringThreeImageInteractionNext => ResourceManager.GetString("KnownPlayerStringThreeImageInteractionNext", resourceCulture);
        
        public static string KnownPlayerStringThreeImageInteractionPrev => ResourceManager.GetString("KnownPlayerStringThreeImageInteractionPrev", resourceCulture);
        
        public static string KnownPlayerStringThreeImageLabel => ResourceManager.GetString("KnownPlayerStringThreeImageLabel", resourceCulture);
        
        public static string KnownPlayerStringThreeImageMarker => ResourceManager.GetString("KnownPlayerStringThreeImageMarker", resourceCulture);
        
        public static string KnownPlayerStringThreeImagePauseAudio => ResourceManager.GetString("KnownPlayerStringThreeImagePauseAudio", resourceCulture);
        
        public static string KnownPlayerStringThreeImagePauseVideo => ResourceManager.GetString("KnownPlayerStringThreeImagePauseVideo", resourceCulture);
        
        public static string KnownPlayerStringThreeImagePlayAudio => ResourceManager.GetString("KnownPlayerStringThreeImagePlayAudio", resourceCulture);
        
        public static string KnownPlayerStringThreeImagePlayVideo => ResourceManager.GetString("KnownPlayerStringThreeImagePlayVideo", resourceCulture);
        
        public static string KnownPlayerStringThreeImageProgressAudio => ResourceManager.GetString("KnownPlayerStringThreeImageProgressAudio", resourceCulture);
        
        public static string KnownPlayerStringThreeImageProgressVideo => ResourceManager.GetString("KnownPlayerStringThreeImageProgressVideo", resourceCulture);
        
        public static string KnownPlayerStringThreeImageStepOfTotal => ResourceManager.GetString("KnownPlayerStringThreeImageStepOfTotal", resourceCulture);
        
        public static string KnownPlayerStringThreeImageTooltip => ResourceManager.GetString("KnownPlayerStringThreeImageTooltip", resourceCulture);
        
        public static string KnownPlayerStringThreeImageTotalItem => ResourceManager.GetString("KnownPlayerStringThreeImageTotalItem", resourceCulture);
        
        public static string KnownPlayerStringThreeImageTotalItems => ResourceManager.GetString("KnownPlayerStringThreeImageTotalItems", resourceCulture);
        
        public static string KnownPlayerStringThreeImageVideo => ResourceManager.GetString("KnownPlayerStringThreeImageVideo", resourceCulture);
        
        public static string KnownPlayerStringThreeImageVideoVolume => ResourceManager.GetString("KnownPlayerStringThreeImageVideoVolume", resourceCulture);
        
        public static string KnownPlayerStringTimeLimitExceeded => ResourceManager.GetString("KnownPlayerStringTimeLimitExceeded", resourceCulture);
        
        public static string KnownPlayerStringTimeLimitText => ResourceManager.GetString("KnownPlayerStringTimeLimitText", resourceCulture);
        
        public static string KnownPlayerStringTranscript => ResourceManager.GetString("KnownPlayerStringTranscript", resourceCulture);
        
        public static string KnownPlayerStringTranscriptChk => ResourceManager.GetString("KnownPlayerStringTranscriptChk", resourceCulture);
        
        public static string KnownPlayerStringTryAgain => ResourceManager.GetString("KnownPlayerStringTryAgain", resourceCulture);
        
        public static string KnownPlayerStringTryAgainFeedbackText => ResourceManager.GetString("KnownPlayerStringTryAgainFeedbackText", resourceCulture);
        
        public static string KnownPlayerStringVideoTranscriptAutoScroll => ResourceManager.GetString("KnownPlayerStringVideoTranscriptAutoScroll", resourceCulture);
        
        public static string KnownPlayerStringVideoTranscriptList => ResourceManager.GetString("KnownPlayerStringVideoTranscriptList", resourceCulture);
        
        public static string KnownPlayerStringVideoTranscriptMobileLabel => ResourceManager.GetString("KnownPlayerStringVideoTranscriptMobileLabel", resourceCulture);
        
        public static string KnownPlayerStringVideoTranscriptResumeAutoScroll => ResourceManager.GetString("KnownPlayerStringVideoTranscriptResumeAutoScroll", resourceCulture);
        
        public static string KnownPlayerStringVideoTranscriptSelectTrack => ResourceManager.GetString("KnownPlayerStringVideoTranscriptSelectTrack", resourceCulture);
    }
}
