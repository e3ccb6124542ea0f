/*
 * Builds a pick-many survey question that inherits survey status from pick one, places a pick-many
 * interaction and passes a different final argument to ValidateAnswers.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedPickManyQuestion : ImportedPickOneQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<PickManyInteraction>(slide);
        }

        public override string QuestionType => Resources.PickMany;

        protected override bool ValidateQuestionCore()
        {
            var valid = true;
            // The result equals ValidateAnswers' result, since valid is always true here.
            return valid & ValidateAnswers(false, 1, false, false);
        }
    }
}
