/*
 * Ribbon option that is checked when the current quiz's submission type is KnowledgeCheck and
 * switches the quiz to that type through the shared base command.
 */
using ElbeLia.Properties;
using Zaldaren.Design.Publish;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesKnowledgeCheckQuizCommand : RibbonResultSlidesQuizSubmissionTypeCommandBase
    {
        public override QuizSubmissionType QuizSubmissionType { get; } = QuizSubmissionType.KnowledgeCheck;

        internal RibbonResultSlidesKnowledgeCheckQuizCommand()
        {
            QuickAccessKey = "T";
        }
    }
}
