/*
 * Ribbon submission-type option whose QuizSubmissionType has no initializer, so it holds the
 * enum's default value. The shared base command does all the rest.
 */
using ElbeLia.Properties;
using Zaldaren.Design.Publish;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesPreCheckQuizCommand : RibbonResultSlidesQuizSubmissionTypeCommandBase
    {
        public override QuizSubmissionType QuizSubmissionType { get; }
  
        internal RibbonResultSlidesPreCheckQuizCommand()
        {
            QuickAccessKey = "T";
        }
    }
}
