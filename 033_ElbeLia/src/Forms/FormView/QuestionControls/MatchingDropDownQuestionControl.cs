/*
 * Edits a matching drop-down question by reusing the drag and drop matching control, including its
 * match column and validation, and changes only the display name.
 */
using Zaldaren.Design.Shapes;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A user control that can make edits to a MatchingDropDownInteractionShape
    /// </summary>
    public sealed class MatchingDropDownQuestionControl : MatchingDragDropQuestionControl
    {
        /// <summary>
        /// This private container is separate from the parent's field of the same name, so each
        /// level disposes its own before calling the base.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region overrides

        /// <summary>
        /// Gets the display name for this interaction type
        /// </summary>
        public override string DisplayName
        {
            get { return ElbeLia.Properties.Resources.MatchingDropDown; }
        }


        #endregion


        #region Constructors

        public MatchingDropDownQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs after the parent constructor has already applied its own layout resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        }
    }
}
