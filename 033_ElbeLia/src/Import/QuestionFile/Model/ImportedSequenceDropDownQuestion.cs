/*
 * Graded sequence question built as a drop-down interaction; the base validation requires it to
 * have a score line.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.Import.QuestionFile.Model
{
    /// <summary>
    /// Represents an imported sequence drop down question.
    /// </summary>
    class ImportedSequenceDropDownQuestion : ImportedQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<SequenceDropDownInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            // Requires at least one answer; answers may not be marked correct with an asterisk and
            // may not carry feedback after a pipe.
            return ValidateAnswers(false, 1, false, false);
        }

        public override string QuestionType => Resources.SequenceDropDown;
    }
}
