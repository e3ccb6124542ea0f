/*
 * Survey variant of the word bank import that builds a which-word interaction and takes no score.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.Import.QuestionFile.Model
{
    sealed class ImportedWhichWordQuestion : ImportedWordBankQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<WhichWordInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            // Requires at least one answer and rejects asterisk marks, but allows response text
            // after a pipe for per-choice feedback.
            return ValidateAnswers(false, 1, false, true);
        }

        public override bool IsSurvey => true;

        public override string QuestionType => Resources.WhichWord;
    }
}
