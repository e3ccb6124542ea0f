/*
 * Builds a numeric question from one answer line that holds the expected number, which becomes an
 * equal-to comparison on a free-form choice; a text entry is created along with the interaction.
 * AddFreeformAnswerTextCore uses double.Parse, which throws on text that validation's TryParse
 * check would reject, so answers should pass validation first.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using Zaldaren.Enums;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal class ImportedNumericQuestion : ImportedQuestion
    {
        public override string QuestionType => Resources.Numeric;

        protected override void AddFreeformAnswerTextCore(IInteractionFreeFormChoice ffc, string text)
        {
            // The answer text is stored as NumberA; for example, "42" makes a response equal to 42
            // the match.
            ffc.NumericCompareType = InteractionNumericCompareType.EqualTo;
            ffc.NumberA = double.Parse(text);
        }

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            var numeric = ShapeFactory.Create<NumericInteraction>(slide);
            numeric.CreateTextEntry();
            return numeric;
        }

        protected override bool ValidateQuestionCore()
        {
            var numberAnswersAdded = 0;
            // Each answer after the first adds a too-many error, so three answers yield two such
            // errors; an asterisk on any answer ends validation at once.
            foreach (ImportedQuestionAnswer answer in Answers)
            {
                if (++numberAnswersAdded > 1)
                {
                    Errors.Add(new QuestionImportError(
                        string.Format(Resources.NumericQuestionsCanOnlyHaveOneAnswer, QuestionType),
                        answer.SourceLine));
                }

                if (answer.IsCorrect)
                {
                    AddError(
                        string.Format(Resources.NumericQuestionAsteriskNotNeeded, QuestionType),
                        answer.SourceLine);
                    return false;
                }
            }

            // Failing only after the loop lets every extra answer line get its own error.
            if (numberAnswersAdded > 1)
            {
                return false;
            }

            // Reached only with zero or one answer; with zero, the error points at the question's
            // last parsed line.
            if (Answers.Count < 1)
            {
                Errors.Add(new QuestionImportError(
                    string.Format(Resources.NumericQuestionMustHaveOneAnswer, QuestionType),
                    QuestionParsedLines[^1]));
                return false;
            }

            // Blank text after Trim is allowed, while any feedback on the single answer is
            // rejected.
            if (!string.IsNullOrEmpty(Answers[0].ResponseText.Trim()))
            {
                AddError(
                    string.Format(Resources.NumericQuestionDoNotSupportChoiceLevelFeedback, QuestionType),
                    Answers[0].SourceLine);
                return false;
            }

            // Uses the same default culture rules as double.Parse, so text accepted here also
            // parses in AddFreeformAnswerTextCore.
            if (!double.TryParse(Answers[0].AnswerText, out _))
            {
                Errors.Add(new QuestionImportError(
                    Resources.NumericQuestionCannotConvertAnswerToNumericValue,
                    Answers[0].SourceLine));
                return false;
            }

            return true;
        }
    }
}
