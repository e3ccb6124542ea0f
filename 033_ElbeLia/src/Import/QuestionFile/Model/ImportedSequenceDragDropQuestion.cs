/*
 * Graded sequence question built as a drag-and-drop interaction; as a graded type, it needs a
 * score line, which the base validation checks.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.Import.QuestionFile.Model
{
    /// <summary>
    /// Represents an imported sequence drag drop question.
    /// </summary>
    class ImportedSequenceDragDropQuestion : ImportedQuestion
    {
        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<SequenceDragDropInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            // Requires at least one answer; answers may not be marked correct with an asterisk and
            // may not carry feedback after a pipe.
            return ValidateAnswers(false, 1, false, false);
        }

        public override string QuestionType => Resources.SequenceDragAndDropQuestion;
    }
}
