/*
 * Survey variant of the sequence drop-down import that builds a ranking drop-down interaction and
 * accepts no score.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.Import.QuestionFile.Model
{
    sealed class ImportedRankingDropDownQuestion : ImportedSequenceDropDownQuestion
    {
        public override string QuestionType => Resources.RankingDropDown;

        protected override bool ValidateQuestionCore()
        {
            // Requires at least one answer and rejects both asterisk marks and response text after
            // a pipe.
            return ValidateAnswers(false, 1, false, false);
        }

        public override bool IsSurvey => true;

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<RankingDropDownInteraction>(slide);
        }
    }
}
