/*
 * Declares a quiz results interaction: finish actions and URLs for success and for failure,
 * attempt settings and review display flags. Its other settings are read and written in pairs
 * keyed by result slide base type, and a factory interface builds one for a slide.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Triggers;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;
using Which = ElbeLia.Quizmaker.Project.ResultSlideBaseType;
namespace ElbeLia.Shapes.Interactions;

public interface IQuizmakerResultsInteraction : IResultsInteraction
{
    ResultFinishAction FinishActionSuccess { get; set; }
    ResultFinishAction FinishActionFailure { get; set; }

    string ResultFinishUrlSuccess { get; set; }
    string ResultFinishUrlFailure { get; set; }

    InteractionAttempts QuizAttempts { get; set; }

    bool ShowCorrectIncorrectInReviewPassed { get; set; }
    bool ShowCorrectIncorrectInReviewFailed { get; set; }

    /// <summary>
    /// Each setter and the matching getter below take the result slide base type through the Which
    /// alias, so every setting is addressed per slide type.
    /// </summary>
    void SetShowUserScore(Which currentSlideType, bool value);
    void SetShowPassingScore(Which currentSlideType, bool value);
    void SetAllowQuizReview(Which currentSlideType, bool value);
    void SetAllowPrint(Which currentSlideType, bool value);
    void SetPromptForNameBeforePrint(Which currentSlideType, bool value);
    void SetAllowRetry(Which currentSlideType, bool value);

    bool GetAllowPrint(Which currentSlideType);
    bool GetShowUserScore(Which currentSlideType);
    bool GetShowPassingScore(Which currentSlideType);
    bool GetAllowQuizReview(Which currentSlideType);
    bool GetPromptForNameBeforePrint(Which currentSlideType);
    bool GetAllowRetry(Which currentSlideType);

    /// <summary>
    /// The nullable return lets this report that no result slide base type applies to the given
    /// print trigger.
    /// </summary>
    Which? GetPrintTriggerParentResultSlideType(IPrintQuizResultsTrigger trigger);
}

public interface IQuizmakerResultsInteractionFactory
{
    /// <summary>
    /// Builds the results interaction for the given slide.
    /// </summary>
    IQuizmakerResultsInteraction Create(ISlide slide);
}
