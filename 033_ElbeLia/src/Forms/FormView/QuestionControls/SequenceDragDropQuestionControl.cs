/*
 * Question editor for sequence drag-and-drop questions, or ranking questions when the interaction
 * is a survey. It shows a single choice column with numeric row numbering. It reports a validation
 * choice count of two to the base class and accepts the correct-choice check unconditionally.
 */
namespace ElbeLia.Forms.FormView.QuestionControls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms;

    using Properties;
    using Resources = ElbeLia.Properties.Resources;

    using Shapes;

    using GridListColumn = Zaldaren.Windows.Forms.GridListColumn;

    public class SequenceDragDropQuestionControl : QuestionControlBase
    {
        #region Constants

        /// <summary>
        /// Passed to the base class through ValidationChoiceCount.
        /// </summary>
        private const int SequenceValidationChoiceCount = 2;

        #endregion

        #region Fields

        private IContainer components;

        #endregion

        #region Properties

        public override string DisplayName
        {
            get
            {
                // Survey interactions are labelled as ranking; all others are labelled as
                // sequence.
                return InteractionData.IsSurvey
                    ? Resources.RankingDragAndDropQuestion
                    : Resources.SequenceDragAndDropQuestion;
            }
        }

        protected override int ValidationChoiceCount
        {
            get
            {
                return SequenceValidationChoiceCount;
            }
        }

        #endregion

        #region Methods
        #region Public

        public SequenceDragDropQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();
        }

        #endregion

        #region Protected

        protected override void InitGridList()
        {
            base.InitGridList();

            // Scored questions title the column as the correct order; surveys use the plain choice
            // title.
            ColumnChoice.Title = !Interaction.IsSurvey
                ? Resources.CorrectOrder
                : Resources.Choice;

            // Numeric numbering shows each row's position in the sequence.
            ChoicesGridList.NumberingStyle = GridListNumberingStyle.Numeric;
        }

        protected override void AddGridListColumns()
        {
            // Replaces the base columns with the single choice column.
            GridListColumn[] columns = { ColumnChoice };
            ChoicesGridList.Columns = columns;
        }

        /// <summary>
        /// There is no per-choice correct flag to check here, so it returns true unconditionally.
        /// </summary>
        protected override bool ValidateCorrectChoice()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private

        /// <summary>
        /// Designer setup that applies localized resources to the inherited labels and panels.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SequenceDragDropQuestionControl));
            SuspendLayout();
            // 
            // labelQuestion
            // 
            resources.ApplyResources(labelQuestion, "labelQuestion");
            // 
            // labelChoices
            // 
            resources.ApplyResources(labelChoices, "labelChoices");
            // 
            // panelBelowMain
            // 
            resources.ApplyResources(panelBelowMain, "panelBelowMain");
            // 
            // panelLeftOfMain
            // 
            resources.ApplyResources(panelLeftOfMain, "panelLeftOfMain");
            // 
            // SequenceDragDropQuestionControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Name = "SequenceDragDropQuestionControl";
            ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
