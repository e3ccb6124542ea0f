/*
 * Builds a Likert question that always counts as a survey, places a Likert interaction on the
 * slide and hands answer checks to the shared ValidateAnswers with its own argument set.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedLikeRTQuestion : ImportedQuestion
    {
        public override string QuestionType => Resources.Likert;

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<LikertInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            return this.ValidateAnswers(false, 1, false, false);
        }

        public override bool IsSurvey => true;
    }
}
