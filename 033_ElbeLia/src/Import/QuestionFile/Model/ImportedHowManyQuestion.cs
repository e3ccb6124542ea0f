/*
 * Builds a how-many question, treated as a survey, on the numeric question but with its own
 * interaction shape and stricter validation.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedHowManyQuestion : ImportedNumericQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<HowManyInteraction>(slide);
     }
      protected override bool ValidateQuestionCore()
        {
            bool valid = true;
            // Every answer line is an error, so validation passes only when Answers is empty; a
            // line that also carries response text gets a second, feedback error.
            foreach (ImportedQuestionAnswer answer in Answers)
            {
                AddError(string.Format(Resources.HowManyQuestionMayNotHaveAnswers, QuestionType), answer.SourceLine);
                if (!string.IsNullOrEmpty(answer.ResponseText))
                {
                    AddError(string.Format(Resources.HowManyQuestionDoesNotSupportFeedback, QuestionType), answer.SourceLine);
                }
                valid = false;
            }
            return valid;
        }

        public override bool IsSurvey => true;

        public override string QuestionType => Resources.HowMany;
    }
}
