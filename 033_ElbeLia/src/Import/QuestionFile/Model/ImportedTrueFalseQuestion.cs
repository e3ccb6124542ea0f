/*
 * Graded true/false question: MaxChoices 2 makes the base validation flag any third answer.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using System;

namespace ElbeLia.Import.QuestionFile.Model
{
    sealed class ImportedTrueFalseQuestion : ImportedQuestion
    {
        public override string QuestionType => Resources.TrueFalse;

        public override int MaxChoices => 2;

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            var trueFalse = ShapeFactory.Create<TrueFalseInteraction>(slide);
            return trueFalse;
        }

        protected override bool ValidateQuestionCore()
        {
            var isValid = true;

            // The guard on the line count skips this error for a lone type line, where
            // ParseQuestion has already reported the missing title.
            if(this.Answers.Count < 2 && this.QuestionParsedLines.Count > 1)
            {
                AddError(string.Format(Resources.TrueFalseQuestionMustHaveTwoAnswersSpecified, QuestionType), QuestionParsedLines[QuestionParsedLines.Count - 1]);
                isValid = false;
            }

            // Exactly one answer must be marked correct, and feedback text is rejected. The
            // minimum is 0 because the count check above already covers it.
            isValid &= ValidateAnswers(true, 0, true, false);

            return isValid;
        }
    }
}
