/*
 * Builds a fill-in-the-blank question, placing a text entry interaction on the slide and checking
 * the parsed answers before the question is accepted. Validation runs every check against every
 * answer instead of stopping at the first failure, so each offending line gets its own error, and
 * the result is false if any check failed.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal class ImportedFillInBlankQuestion : ImportedQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<TextEntryInteraction>(slide);
        }

        /// <summary>
        /// Graded questions need at least one answer; survey questions need none. Every answer
        /// needs a leading asterisk, and feedback is rejected.
        /// </summary>
        protected override bool ValidateQuestionCore()
        {
            var v = true;

            // With no answer line to point at, the error is pinned to the last parsed line of the
            // question.
            if (!IsSurvey && Answers.Count < 1)
            {
                AddError(
                    string.Format(Resources.FillInBlankMustHaveOneAnswerSpecified, QuestionType),
                    QuestionParsedLines[^1]);
                v = false;
            }

            foreach (ImportedQuestionAnswer answer in Answers)
            {
                // A survey gets one error per answer line; for example, a survey with two answers
                // yields two errors here.
                if (IsSurvey)
                {
                    AddError(
                        string.Format(Resources.FillInBlankSurveyQuestionsMayNotHaveAnswers, QuestionType),
                        answer.SourceLine);
                    v = false;
                }

                if (!answer.IsCorrect)
                {
                    AddError(
                        string.Format(Resources.AsteriskNeededForCorrectAnswer, QuestionType),
                        answer.SourceLine);
                    v = false;
                }

                // Surveys skip the blank-text check because their answers already failed above;
                // Trim makes an answer of only spaces count as empty.
                if (!IsSurvey && string.IsNullOrEmpty(answer.AnswerText.Trim()))
                {
                    AddError(
                        string.Format(Resources.FillInBlankDoesNotSupportEmptyAnswer, QuestionType),
                        answer.SourceLine);
                    v = false;

                }

                // Non-blank response text is rejected on every answer line, whether the question
                // is graded or a survey.
                if (answer.ResponseText.Trim() != string.Empty)
                {
                    AddError(
                        string.Format(Resources.FillInBlankDoesNotSupportFeedback, QuestionType),
                        answer.SourceLine);
                    v = false;
                }

            }

            return v;
        }

        public override string QuestionType => Resources.FillInTheBlank;
    }
}
