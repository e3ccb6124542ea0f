/*
 * Submission-type command that fixes the quiz submission type to FinalAssessment and uses "T" as
 * its quick-access key.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Localization;

namespace ElbeLia.Commands.Slides.ResultSlides;

internal sealed class RibbonResultSlidesFinalAssessmentQuizCommand : RibbonResultSlidesQuizSubmissionTypeCommandBase
{
    /// <summary>
    /// The base class acts on this value, so changing it changes what this ribbon entry applies.
    /// </summary>
    public override QuizSubmissionType QuizSubmissionType { get; } = QuizSubmissionType.FinalAssessment;

    internal RibbonResultSlidesFinalAssessmentQuizCommand()
    {
        QuickAccessKey = "T";
    }
}
