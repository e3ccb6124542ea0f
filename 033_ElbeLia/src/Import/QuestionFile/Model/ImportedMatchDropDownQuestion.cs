/*
 * Builds a matching drop-down question where each answer line pairs label text (AnswerText) with
 * the drop-down choice that matches it (ResponseText). Validation requires at least one pair, a
 * non-blank match on each and no asterisk-marked answer. Building the slide writes each pair into
 * a labeled drop-down shape.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using Zaldaren.Design.Shapes.Controls;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedMatchDropDownQuestion : ImportedQuestion
    {
        protected override void AddAnswerShapeCore(IShape choiceshape, ImportedQuestionAnswer answer, bool includeCorrectAnswer)
        {
            // Any shape that is not a labeled drop-down is left untouched.
            var dp = choiceshape as IInteractionLabeledDropDownShape;
            if (dp != null)
            {
                dp.Text = answer.AnswerText;
                dp.Text = dp.Text;
                dp.DropDown.Text = answer.ResponseText;
                dp.DropDown.Text = dp.DropDown.Text;
            }
        }

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<MatchingDropDownInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            bool valid = true;

            // With no answers, the error goes on the question's last parsed line and validation
            // stops at once.
            if (Answers.Count < 1)
            {
                this.Errors.Add(new QuestionImportError(
                    string.Format(Resources.MatchDropDownQuestionMustHaveOneAnswer, QuestionType),
                    QuestionParsedLines[^1]));
                return false;
            }

            // Both checks run for every answer, so one line can yield two errors.
            foreach (ImportedQuestionAnswer answer in Answers)
            {
                if (answer.ResponseText.Trim() == "")
                {
                    AddError(Resources.MatchDropDownQuestionMustHaveMatch, answer.SourceLine);
                    valid = false;
                }
                if (answer.IsCorrect)
                {
                    AddError(string.Format(Resources.MatchDropDownQuestionMayNotHaveCorrectAnswers, QuestionType), answer.SourceLine);
                    valid = false;
                }
            }

            return valid;
        }

        public override string QuestionType => Resources.MatchingDropDown;
    }
}
