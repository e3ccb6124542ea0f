/*
 * Survey form of the fill-in-the-blank import that builds a short-answer interaction and reuses
 * the parent's answer validation unchanged.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.Import.QuestionFile.Model
{
    class ImportedShortAnswerQuestion : ImportedFillInBlankQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<ShortAnswerInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            return base.ValidateQuestionCore();
        }

        /// <summary>
        /// As a survey, a score line is an error, and AddToQuestionGroup sets no points and marks
        /// no answer correct.
        /// </summary>
        public override bool IsSurvey => true;

        public override string QuestionType => Resources.ShortAnswer;
    }
}
