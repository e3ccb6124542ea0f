/*
 * Builds a matching drag-and-drop question where each answer line pairs a drop-area text
 * (AnswerText) with the drag item that matches it (ResponseText). Validation requires at least one
 * pair, a non-blank match on every pair and no asterisk-marked answer. Building the slide then
 * fills each drag-drop item shape from its answer.
 */
namespace ElbeLia.Import.QuestionFile.Model
{
    using Zaldaren.Design;
    using Zaldaren.Design.Shapes.Controls;
    using ElbeLia.Properties;
    using ElbeLia.Shapes;
    using ElbeLia.Shapes.Interactions;
    using ElbeLia.Slides;

    internal sealed class ImportedMatchDragQuestion : ImportedQuestion
    {
        protected override void AddAnswerShapeCore(IShape choiceshape, ImportedQuestionAnswer answer, bool includeCorrectAnswer)
        {
            // Shapes that are not drag-drop items are skipped without error.
            var dragDropShape = choiceshape as IMatchingDragDropItemShape;
            if (dragDropShape != null)
            {
                dragDropShape.DropArea.Text = answer.AnswerText;
                dragDropShape.DropArea.Text = dragDropShape.DropArea.Text;
                dragDropShape.DragItem.Text = answer.ResponseText;
                dragDropShape.DragItem.Text = dragDropShape.DragItem.Text;
            }
        }

        protected override IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide)
        {
            return ShapeFactory.Create<MatchingDragDropInteraction>(slide);
        }

        protected override bool ValidateQuestionCore()
        {
            bool valid = true;

            // With no answers, the error points at the question's last parsed line and validation
            // returns at once, since the per-answer checks would have nothing to inspect.
            if (Answers.Count < 1)
            {
                this.Errors.Add(new QuestionImportError(
                    string.Format(Resources.MatchDragQuestionMustHaveOneAnswer, QuestionType),
                    QuestionParsedLines[^1]));
                return false;
            }

            // Both checks run for every answer, so one line with a blank match and an asterisk
            // produces two errors.
            foreach (ImportedQuestionAnswer answer in Answers)
            {
                if (answer.ResponseText.Trim() == "")
                {
                    AddError(Resources.MatchDragDropQuestionMustHaveMatch, answer.SourceLine);
                    valid = false;
                }
                if (answer.IsCorrect)
                {
                    AddError(string.Format(Resources.MatchDragDropQuestionMayNotHaveCorrectAnswers, QuestionType), answer.SourceLine);
                    valid = false;
                }
            }

            return valid;
        }

        public override string QuestionType => Resources.MatchingDragDrop;
    }
}
