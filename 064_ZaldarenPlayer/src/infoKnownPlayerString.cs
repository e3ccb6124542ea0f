/*
 * Turns a KnownPlayerString value into display text by reading the matching string property of the
 * Resources class. The alias declared just before the class makes Resources name that class.
 * Without it, the name would resolve to the Zaldaren.Resources namespace, which is reachable from
 * Zaldaren.Player through the enclosing Zaldaren namespace. GetDescription is an extension method,
 * so callers write value.GetDescription() directly on the enum value.
 */
using Zaldaren.Enums;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Player;

using Resources = global::Zaldaren.Resources.Properties.Resources;

/// <summary>
/// Holds no state. Every call goes straight to the Resources getters, so the text returned is
/// whatever those properties produce at the moment of the call rather than a value cached here.
/// </summary>
public static class InfoKnownPlayerString
{
    /// <summary>
    /// Each named arm reads the property whose name is KnownPlayerString followed by the member
    /// name. The exception is ResumePlayer, which reads KnownPlayerStringResumeClassicPlayer. A new
    /// enum member without an arm still compiles without warning, because the discard arm covers
    /// it, and it silently receives the fallback text.
    /// </summary>
    public static string GetDescription(this KnownPlayerString knownPlayerString)
    {
        // Values without an arm fall through to ToString(). A named member returns its identifier.
        // A number cast to the enum that matches no member returns its digits: for example,
        // (KnownPlayerString)999 gives "999" when no member has that value.
        return knownPlayerString switch
        {
            KnownPlayerString.And => Resources.KnownPlayerStringAnd,
            KnownPlayerString.Between => Resources.KnownPlayerStringBetween,
            KnownPlayerString.Continue => Resources.KnownPlayerStringContinue,
            KnownPlayerString.CorrectFeedbackTitle => Resources.KnownPlayerStringCorrectFeedbackTitle,
            KnownPlayerString.CorrectResponse => Resources.KnownPlayerStringCorrectResponse,
            KnownPlayerString.DialRangeDescription => Resources.KnownPlayerStringDialRangeDescription,
            KnownPlayerString.DialRangeSeparator => Resources.KnownPlayerStringDialRangeSeparator,
            KnownPlayerString.IncorrectFeedbackTitle => Resources.KnownPlayerStringIncorrectFeedbackTitle,
            KnownPlayerString.InvalidAnswer => Resources.KnownPlayerStringInvalidAnswer,
            KnownPlayerString.InvalidAnswerText => Resources.KnownPlayerStringInvalidAnswerText,
            KnownPlayerString.InvalidFeedbackTitle => Resources.KnownPlayerStringInvalidFeedbackTitle,
            KnownPlayerString.IsEqualTo => Resources.KnownPlayerStringIsEqualTo,
            KnownPlayerString.IsGreaterThan => Resources.KnownPlayerStringIsGreaterThan,
            KnownPlayerString.IsGreaterThanOrEqualTo => Resources.KnownPlayerStringIsGreaterThanOrEqualTo,
            KnownPlayerString.IsLessThan => Resources.KnownPlayerStringIsLessThan,
            KnownPlayerString.IsLessThanOrEqualTo => Resources.KnownPlayerStringIsLessThanOrEqualTo,
            KnownPlayerString.IsNotEqualTo => Resources.KnownPlayerStringIsNotEqualTo,
            KnownPlayerString.LauncherLaunch => Resources.KnownPlayerStringLauncherLaunch,
            KnownPlayerString.LauncherNew => Resources.KnownPlayerStringLauncherNew,
            KnownPlayerString.LmsGoodByeMessage => Resources.KnownPlayerStringLmsGoodByeMessage,
            KnownPlayerString.MaximumAttemptsFeedBackTitle => Resources.KnownPlayerStringMaximumAttemptsFeedBackTitle,
            KnownPlayerString.MaximumAttemptsText => Resources.KnownPlayerStringMaximumAttemptsText,
            KnownPlayerString.No => Resources.KnownPlayerStringNo,
            KnownPlayerString.NotBetween => Resources.KnownPlayerStringNotBetween,
            KnownPlayerString.Ok => Resources.KnownPlayerStringOk,
            KnownPlayerString.Or => Resources.KnownPlayerStringOr,
            KnownPlayerString.PostQuizReviewFeedBackTitle => Resources.KnownPlayerStringPostQuizReviewFeedBackTitle,
            KnownPlayerString.PrintPromptText => Resources.KnownPlayerStringPrintPromptText,
            KnownPlayerString.PrintPromptTitle => Resources.KnownPlayerStringPrintPromptTitle,
            KnownPlayerString.PrintResults => Resources.KnownPlayerStringPrintResults,
            KnownPlayerString.ResultsFeedBackTitle => Resources.KnownPlayerStringResultsFeedBackTitle,
            KnownPlayerString.ResumePlayer => Resources.KnownPlayerStringResumeClassicPlayer,
            KnownPlayerString.ResumePlayerText => Resources.KnownPlayerStringResumePlayerText,
            KnownPlayerString.RetryQuiz => Resources.KnownPlayerStringRetryQuiz,
            KnownPlayerString.Review => Resources.KnownPlayerStringReview,
            KnownPlayerString.ReviewQuiz => Resources.KnownPlayerStringReviewQuiz,
            KnownPlayerString.ReviewSurvey => Resources.KnownPlayerStringReviewSurvey,
            KnownPlayerString.Select => Resources.KnownPlayerStringSelect,
            KnownPlayerString.SliderRangeDescription => Resources.KnownPlayerStringSliderRangeDescription,
            KnownPlayerString.SliderRangeSeparator => Resources.KnownPlayerStringSliderRangeSeparator,
            KnownPlayerString.TextEntryDefaultText => Resources.KnownPlayerStringTextEntryDefaultText,
            KnownPlayerString.ThankYouFeedbackTitle => Resources.KnownPlayerStringThankYouFeedbackTitle,
            KnownPlayerString.ThankYouText => Resources.KnownPlayerStringThankYouText,
            KnownPlayerString.ThatsInCorrectText => Resources.KnownPlayerStringThatsInCorrectText,
            KnownPlayerString.TimeLimitExceeded => Resources.KnownPlayerStringTimeLimitExceeded,
            KnownPlayerString.TimeLimitText => Resources.KnownPlayerStringTimeLimitText,
            KnownPlayerString.TryAgain => Resources.KnownPlayerStringTryAgain,
            KnownPlayerString.TryAgainFeedbackText => Resources.KnownPlayerStringTryAgainFeedbackText,
            KnownPlayerString.ViewResults => Resources.KnownPlayerStringViewResults,
            KnownPlayerString.Yes => Resources.KnownPlayerStringYes,
            KnownPlayerString.YouAreCorrectText => Resources.KnownPlayerStringYouAreCorrectText,
            KnownPlayerString.YouAreOffline => Resources.KnownPlayerStringYouAreOffline,
            KnownPlayerString.YourResultsText => Resources.KnownPlayerStringYourResultsText,
            _ => knownPlayerString.ToString()
        };
    }
}
