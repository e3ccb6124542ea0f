/*
 * Edits a multiple-answer question on top of the shared question control. It differs from the
 * single-answer editor by showing the correct column as checkboxes and by its display name.
 */
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A user control that can edit the properties of a MutliChoice.MutipleResponseInteractionShape
    /// </summary>
    public sealed class MultipleResponseQuestionControl : QuestionControlBase
    {
        private System.ComponentModel.IContainer components;

        #region overrides

        /// <summary>
        /// Gets the display name for this interaction type
        /// </summary>
        public override string DisplayName
        {
            // Survey questions get the pick-many name and others get the multiple response name,
            // read from the survey flag on each call.
            get 
            {
                if (InteractionData.IsSurvey)
                    return ElbeLia.Properties.Resources.PickManyQuestion;
                return ElbeLia.Properties.Resources.MultipleResponseQuestion;
            }
        }

 
        #endregion

        #region Constructors

        public MultipleResponseQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Runs the shared grid setup first and then turns the correct column into checkboxes, so
        /// each row's correct flag is toggled on its own.
        /// </summary>
        protected override void InitGridList()
        {
            base.InitGridList();

            ColumnCorrect.DisplayType = GridListItemDisplayType.Checkbox;
        }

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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.None;
        }
    }
}
