/*
 * Issue codes: six layout codes tagged with help content and a code string, then accessibility
 * codes numbered from 9.
 */
namespace Zaldaren.Design.ErrorList.Issues
{
    public enum IssueCode
    {
        /// <summary>
        /// Unknown is 0, so an unset IssueCode reads as Unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Each layout member maps to a string in IssueCodes through its attribute; the six layout
        /// members take values 1 to 6.
        /// </summary>
        [IssueCode(InProductContentId.LayoutIssues, IssueCodes.TL0001)]
        TextOverflowWithoutAppearance,

        [IssueCode(InProductContentId.LayoutIssues, IssueCodes.TL0002)]
        TextOverflowWithAppearance,

        [IssueCode(InProductContentId.LayoutIssues, IssueCodes.TS0003)]
        TextScrollBarsAdded,

        [IssueCode(InProductContentId.LayoutIssues, IssueCodes.TS0004)]
        TextScrollBarsRemoved,

        [IssueCode(InProductContentId.LayoutIssues, IssueCodes.TB0005)]
        TextBoundsIsNowLarger,

        [IssueCode(InProductContentId.LayoutIssues, IssueCodes.TB0006)]
        TextBoundsIsNowSmaller,

        /// <summary>
        /// The explicit numbers from 9 to 33 fix each accessibility code's value whatever the
        /// members above it are, and leave 7 and 8 unassigned.
        /// </summary>
        A11yIssueDisabledAccessibilityControls = 9,

        A11yIssueDisabledSkipNav = 10,
        A11yIssueDisabledPlaybackSpeed = 11,
        A11yIssueMissingModernText = 12,
        A11yIssueRestrictedOrientation = 13,
        A11yIssueMissingPlayPause = 14,
        A11yIssueBackgroundAudioVolume = 15,
        A11yIssueBackgroundAudioNotPaused = 16,   // For variable volume it will auto pause.
        A11yIssueDuplicateSceneTitle = 17,
        A11yIssueDefaultSceneTitle = 18,
        A11yIssueDuplicateSlideTitle = 19,
        A11yIssueDefaultSlideTitle = 20,
        A11yIssueMissingTextStyles = 21,
        A11yIssueAltTextTooLong = 22,
        A11yIssueMissingCustomAltText = 23,
        A11yIssueTargetSize = 24,
        A11yIssueInteractionNotAccessible = 25,
        A11yIssueMissingCaptions = 26,
        A11yIssueCaptionsNeedApproval = 27,
        A11yIssueVideoSetToAutoplay = 28,
        A11yIssueMinimumFontSize = 29,
        A11yIssueMarkerAnimations = 30,
        A11yIssueDisabledVideoControlBar = 31,
        A11yIssueSlideAdvancesAutomatically = 32,
        A11yIssueColorContrast = 33,
    }
}
