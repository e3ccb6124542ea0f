/*
 * Graded word bank question that allows per-choice feedback text after a pipe.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.Import.QuestionFile.Model
{
    class ImportedWordBankQuestion : ImportedQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<WordBankInteraction>(slide);
        }

        public override bool SupportsAnswerLevelFeedback => true;

        protected override bool ValidateQuestionCore()
        {
            // Requires at least one answer, with exactly one answer marked correct by an asterisk;
            // response text is allowed.
            return ValidateAnswers(true, 1, true, true);
        }

        public override string QuestionType => Resources.WordBank;
    }
}
