using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A free-form drag-and-drop question: each row pairs a drag item with its drop target, both
    /// picked from the slide's shapes.
    /// </summary>
    public sealed class FreeFormDragDropQuestionControl : FreeFormQuestionControlBase
    {
        private GridListColumn columnDropTarget;

        public FreeFormDragDropQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            labelChoices.Text = Resources.FreeFormDragDropQuestionControlLabelChoices;
        }

        public override string DisplayName => Resources.DragAndDropQuestion;

        protected override void InitGridList()
        {
            base.InitGridList();
            columnDropTarget = new GridListColumn(Resources.Match, GridListChoiceTranslator.DataIdInteractionMatchingText, GridListItemDisplayType.Combo, 100, GridListColumnWidthType.Stretch);
        }

        protected override void AddGridListColumns()
        {
            ChoicesGridList.Columns = new[] { ColumnChoice, columnDropTarget, ColumnFeedback, ColumnPoints };
        }
    }
}
