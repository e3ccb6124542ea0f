/*
 * Edits a single-answer question on top of the shared question control, adding only a display name
 * and localized layout resources.
 */
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A user control that can edit the properties of a MultipleChoiceInteractionShape
    /// </summary>
    public sealed class MultipleChoiceQuestionControl : QuestionControlBase
    {
        private System.ComponentModel.IContainer components;

        #region overrides

        /// <summary>
        /// Gets the display name for this interaction type
        /// </summary>
        public override string DisplayName
        {
            // Reads the survey flag on every call, so the name follows the interaction's current
            // state rather than its state at construction.
            get 
            {
                if (InteractionData.IsSurvey)
                    return ElbeLia.Properties.Resources.PickOneQuestion;
                return ElbeLia.Properties.Resources.MultipleChoiceQuestion;
            }
        }


        #endregion

        public MultipleChoiceQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies localized resource settings to the labels and panels inherited from the base
        /// control inside a suspended layout, so they take effect in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleChoiceQuestionControl));
            this.SuspendLayout();
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            resources.ApplyResources(this.labelChoices, "labelChoices");
            resources.ApplyResources(this.panelBelowMain, "panelBelowMain");
            resources.ApplyResources(this.panelLeftOfMain, "panelLeftOfMain");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "MultipleChoiceQuestionControl";
            this.ResumeLayout(false);
        }
    }
}
