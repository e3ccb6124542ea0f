/*
 * Builds a multiple-choice question with a multiple-choice interaction shape, and serves as the
 * parent of the multiple-response and pick-one questions.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal class ImportedMultipleChoiceQuestion : ImportedQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<MultipleChoiceInteraction>(slide);
        }

        /// <summary>
        /// True only for an exact ImportedMultipleChoiceQuestion; derived types fall back to the
        /// base class answer instead of inheriting this true.
        /// </summary>
        public override bool SupportsAnswerLevelFeedback =>
            GetType().Equals(typeof(ImportedMultipleChoiceQuestion)) || base.SupportsAnswerLevelFeedback;

        /// <summary>
        /// Passes straight through to CreateSlide with the same bank and index.
        /// </summary>
        protected IStorylineSlideBase CreateQuestion(IScene questionBank, int index)
        {
            return CreateSlide(questionBank, index);
        }

        protected override bool ValidateQuestionCore()
        {
            return ValidateAnswers(true, 1, true, true);
        }

        public override string QuestionType => Resources.MultipleChoice;
    }
}
