/*
 * Edits a matching drag and drop question by extending the shared question control with an
 * editable match column beside the choice column. Validation requires every choice row to carry
 * matching text. The designer setup applies localized resources to the inherited labels and
 * panels.
 */
using Zaldaren.Design.Shapes;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A user control that can make edits to a MatchingDragDropInteractionShape
    /// </summary>
    public class MatchingDragDropQuestionControl : QuestionControlBase
    {


        #region overrides

        /// <summary>
        /// Gets the display name for this interaction type
        /// </summary>
        public override string DisplayName
        {
            get { return ElbeLia.Properties.Resources.MatchingDragAndDropQuestion; }
        }


        protected override string ValidationCorrectChoiceMessage => Properties.Resources.ValidationCorrectChoiceMessage;
        #endregion

        #region Private Variables

        private GridListColumn columnmatch;

        private System.ComponentModel.IContainer components;

        #endregion
        #region Constructors

        public MatchingDragDropQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();
        }

        #endregion


        protected override void InitGridList() {
            base.InitGridList();
            // The match column binds to the data ID dataIDMatchingText as editable rich text and
            // stretches from a width of 50.
            columnmatch = new GridListColumn(ElbeLia.Properties.Resources.Match, "dataIDMatchingText", GridListItemDisplayType.EditableRichtext, 50, GridListColumnWidthType.Stretch);
        }

        protected override void AddGridListColumns()
        {
            GridListColumn[] columns = new GridListColumn[] { ColumnChoice, columnmatch };

            ChoicesGridList.Columns = columns;
        }

        /// <summary>
        /// Fails on the first row whose MatchingText is null or empty. Each row must be a
        /// GridListChoiceTranslator, or the cast throws, and a question with no rows passes.
        /// </summary>
        protected override bool ValidateCorrectChoice() {

            foreach (IGridListItem answer in InteractionData.GridListItems) {
                if (string.IsNullOrEmpty(((GridListChoiceTranslator)answer).MatchingText)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Disposes this class's own container, if one was set, before handing off to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatchingDragDropQuestionControl));
            this.SuspendLayout();
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            resources.ApplyResources(this.labelChoices, "labelChoices");
            resources.ApplyResources(this.panelBelowMain, "panelBelowMain");
            resources.ApplyResources(this.panelLeftOfMain, "panelLeftOfMain");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "MatchingDragDropQuestionControl";
            this.ResumeLayout(false);
        }
    }
}
