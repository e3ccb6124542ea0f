/*
 * Keys for player text: 53 members valued 0 to 52 by position, with no XML codes, so XmlSerializer
 * would write the member name.
 */
using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("Zaldaren.Player.InfoKnownPlayerString, Zaldaren.Player")]
    public enum KnownPlayerString
    {
        // ReSharper disable InconsistentNaming

        And,
        /// <summary>
        /// FeedBackButtons refers to Ok, Continue, TryAgain, ViewResults and Review, whose values
        /// here are 24, 2, 46, 48 and 34.
        /// </summary>
        Between,
        Continue,
        CorrectFeedbackTitle,
        CorrectResponse,
        DialRangeDescription,
        DialRangeSeparator,
        IncorrectFeedbackTitle,
        InvalidAnswer,
        InvalidAnswerText,
        InvalidFeedbackTitle,
        IsEqualTo,
        IsGreaterThan,
        IsGreaterThanOrEqualTo,
        IsLessThan,
        IsLessThanOrEqualTo,
        IsNotEqualTo,
        LauncherLaunch,
        LauncherNew,
        LmsGoodByeMessage,
        MaximumAttemptsFeedBackTitle,
        MaximumAttemptsText,
        No,
        NotBetween,
        Ok,
        Or,
        PostQuizReviewFeedBackTitle,
        PrintPromptText,
        PrintPromptTitle,
        PrintResults,
        ResultsFeedBackTitle,
        ResumePlayer,
        ResumePlayerText,
        RetryQuiz,
        Review,
        ReviewQuiz,
        ReviewSurvey,
        Select,
        SliderRangeDescription,
        SliderRangeSeparator,
        TextEntryDefaultText,
        ThankYouFeedbackTitle,
        ThankYouText,
        ThatsInCorrectText,
        TimeLimitExceeded,
        TimeLimitText,
        TryAgain,
        TryAgainFeedbackText,
        ViewResults,
        Yes,
        YouAreCorrectText,
        YourResultsText,
        /// <summary>
        /// YouAreOffline follows YourResultsText out of alphabetical order; inserting a member
        /// anywhere before it shifts its value 52 and every value after the insertion point.
        /// </summary>
        YouAreOffline

        // ReSharper restore InconsistentNaming
    }
}
