/*
 * Builds a pick-one survey question on multiple choice, reporting itself as a survey, placing a
 * pick-one interaction and handing answer checks to ValidateAnswers.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal class ImportedPickOneQuestion : ImportedMultipleChoiceQuestion
    {
        public override string QuestionType => Resources.PickOne;

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<PickOneInteraction>(slide);
        }

        public override bool IsSurvey => true;

        protected override bool ValidateQuestionCore()
        {
            var valid = true;

            // Because valid starts true, this returns exactly what ValidateAnswers returns.
            return valid && ValidateAnswers(false, 1, false, true);
        }
    }
}
