using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// An enumeration of all Player strings.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [LocalizableDescription("Zaldaren.Player.InfoKnownPlayerString, Zaldaren.Player")]
    public enum KnownPlayerString
    {
        /// <summary>
        /// And
        /// </summary>
        And,

        /// <summary>
        /// Between
        /// </summary>
        Between,

        /// <summary>
        /// Continue
        /// </summary>
        Continue,

        /// <summary>
        /// CorrectFeedbackTitle
        /// </summary>
        CorrectFeedbackTitle,

        /// <summary>
        /// CorrectResponse
        /// </summary>
        CorrectResponse,

        /// <summary>
        /// DialRangeDescription
        /// </summary>
        DialRangeDescription,

        /// <summary>
        /// DialRangeSeparator
        /// </summary>
        DialRangeSeparator,

        /// <summary>
        /// IncorrectFeedbackTitle
        /// </summary>
        IncorrectFeedbackTitle,

        /// <summary>
        /// InvalidAnswer
        /// </summary>
        InvalidAnswer,

        /// <summary>
        /// InvalidAnswerText
        /// </summary>
        InvalidAnswerText,

        /// <summary>
        /// InvalidFeedbackTitle
        /// </summary>
        InvalidFeedbackTitle,

        /// <summary>
        /// IsEqualTo
        /// </summary>
        IsEqualTo,

        /// <summary>
        /// IsGreaterThan
        /// </summary>
        IsGreaterThan,

        /// <summary>
        /// IsGreaterThanOrEqualTo
        /// </summary>
        IsGreaterThanOrEqualTo,

        /// <summary>
        /// IsLessThan
        /// </summary>
        IsLessThan,

        /// <summary>
        /// IsLessThanOrEqualTo
        /// </summary>
        IsLessThanOrEqualTo,

        /// <summary>
        /// IsNotEqualTo
        /// </summary>
        IsNotEqualTo,

        /// <summary>
        /// LauncherLaunch
        /// </summary>
        LauncherLaunch,

        /// <summary>
        /// LauncherNew
        /// </summary>
        LauncherNew,

        /// <summary>
        /// LmsGoodByeMessage
        /// </summary>
        LmsGoodByeMessage,

        /// <summary>
        /// MaximumAttemptsFeedBackTitle
        /// </summary>
        MaximumAttemptsFeedBackTitle,

        /// <summary>
        /// MaximumAttemptsText
        /// </summary>
        MaximumAttemptsText,

        /// <summary>
        /// No
        /// </summary>
        No,

        /// <summary>
        /// NotBetween
        /// </summary>
        NotBetween,

        /// <summary>
        /// Ok
        /// </summary>
        Ok,

        /// <summary>
        /// Or
        /// </summary>
        Or,

        /// <summary>
        /// PostQuizReviewFeedBackTitle
        /// </summary>
        PostQuizReviewFeedBackTitle,

        /// <summary>
        /// PrintPromptText
        /// </summary>
        PrintPromptText,

        /// <summary>
        /// PrintPromptTitle
        /// </summary>
        PrintPromptTitle,

        /// <summary>
        /// PrintResults
        /// </summary>
        PrintResults,

        /// <summary>
        /// ResultsFeedBackTitle
        /// </summary>
        ResultsFeedBackTitle,

        /// <summary>
        /// ResumePlayer
        /// </summary>
        ResumePlayer,

        /// <summary>
        /// ResumePlayerText
        /// </summary>
        ResumePlayerText,

        /// <summary>
        /// RetryQuiz
        /// </summary>
        RetryQuiz,

        /// <summary>
        /// Review
        /// </summary>
        Review,

        /// <summary>
        /// ReviewQuiz
        /// </summary>
        ReviewQuiz,

        /// <summary>
        /// ReviewSurvey
        /// </summary>
        ReviewSurvey,

        /// <summary>
        /// Select
        /// </summary>
        Select,

        /// <summary>
        /// SliderRangeDescription
        /// </summary>
        SliderRangeDescription,

        /// <summary>
        /// SliderRangeSeparator
        /// </summary>
        SliderRangeSeparator,

        /// <summary>
        /// TextEntryDefaultText
        /// </summary>
        TextEntryDefaultText,

        /// <summary>
        /// ThankYouFeedbackTitle
        /// </summary>
        ThankYouFeedbackTitle,

        /// <summary>
        /// ThankYouText
        /// </summary>
        ThankYouText,

        /// <summary>
        /// ThatsInCorrectText
        /// </summary>
        ThatsInCorrectText,

        /// <summary>
        /// TimeLimitExceeded
        /// </summary>
        TimeLimitExceeded,

        /// <summary>
        /// TimeLimitText
        /// </summary>
        TimeLimitText,

        /// <summary>
        /// TryAgain
        /// </summary>
        TryAgain,

        /// <summary>
        /// TryAgainFeedbackText
        /// </summary>
        TryAgainFeedbackText,

        /// <summary>
        /// ViewResults
        /// </summary>
        ViewResults,

        /// <summary>
        /// Yes
        /// </summary>
        Yes,

        /// <summary>
        /// YouAreCorrectText
        /// </summary>
        YouAreCorrectText,

        /// <summary>
        /// YourResultsText
        /// </summary>
        YourResultsText,

        /// <summary>
        /// YouAreOffline
        /// </summary>
        YouAreOffline,

        /// <summary>
        /// PlayerResumePromptMessageAE
        /// </summary>
        PlayerResumePromptMessageAE,

        /// <summary>
        /// PlayerResumePromptTitleAE
        /// </summary>
        PlayerResumePromptTitleAE,

        /// <summary>
        /// PlayerResumePromptYes
        /// </summary>
        PlayerResumePromptYes,

        /// <summary>
        /// PlayerResumePromptNo
        /// </summary>
        PlayerResumePromptNo,

        /// <summary>
        /// PlayerResumePromptOk
        /// </summary>
        PlayerResumePromptOk,

        /// <summary>
        /// ComboBoxTemplateText
        /// </summary>
        ComboBoxTemplateText,

        /// <summary>
        /// BtnClose
        /// </summary>
        BtnClose,

        /// <summary>
        /// Passed
        /// </summary>
        Passed,

        /// <summary>
        /// Buttons_StartCourse
        /// </summary>
        Buttons_StartCourse,

        /// <summary>
        /// Buttons_NewWindow
        /// </summary>
        Buttons_NewWindow,

        /// <summary>
        /// NetConnectivityMessage
        /// </summary>
        NetConnectivityMessage,

        /// <summary>
        /// DialDegreeDescription
        /// </summary>
        DialDegreeDescription,

        /// <summary>
        /// DialDegreeSeparator
        /// </summary>
        DialDegreeSeparator
    }
}
