/*
 * Builds a multiple-response variant of multiple choice with its own interaction shape and its own
 * argument set for ValidateAnswers; the parent's exact-type test means it does not inherit that
 * answer-level feedback true.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedMultipleResponseQuestion : ImportedMultipleChoiceQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<MultipleResponseInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            return ValidateAnswers(false, 1, true, false);
        }

        public override string QuestionType => Resources.MultipleResponse;
    }
}
