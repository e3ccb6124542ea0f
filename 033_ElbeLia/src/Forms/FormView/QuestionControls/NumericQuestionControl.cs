/*
 * Edits a numeric-answer question on top of the fill-in-the-blank editor. It hides the inherited
 * choice grid and case-sensitivity box, and docks a NumericQuestionNumericControl at the top of
 * the main panel, bound to the interaction. For surveys, the main and lower panels are hidden and
 * an EssayShortAnswerControl fills the left panel instead. When the numeric editor is resized,
 * FixSize recomputes this control's minimum height and repaints the rule drawn under the editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public sealed class NumericQuestionControl : FillInBlankQuestionControl
    {
        #region Fields

        /// <summary>
        /// Assigned only on the survey path of the constructor; stays null otherwise.
        /// </summary>
        private readonly EssayShortAnswerControl essaycontrol;
        private readonly NumericQuestionNumericControl numericControl;
        /// <summary>
        /// Applied to labelChoices each time UpdateTextEntryControl runs.
        /// </summary>
        private readonly string labelText; 
        private IContainer components;

        #endregion

        #region Public Properties

        public override string DisplayName
        {
            get
            {
                if (InteractionData.IsSurvey)
                    return Resources.HowManyQuestion;
                
                return Resources.NumericQuestion;
            }
        }

        #endregion

        #region Constructors

        public NumericQuestionControl(ElbeLia.Shapes.IInteractionBaseShape interaction)
            :base(interaction)
        {
            // Runs before the inherited panels and controls below are hidden, moved or filled.
            InitializeComponent();

            ChoicesGridList.Hide();
            labelText = Resources.NumericAcceptibleAnswersLabel;

            numericControl = new NumericQuestionNumericControl();
            this.PanelMain.Controls.Add(this.numericControl);
            this.numericControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.numericControl.SizeChanged += numericControl_SizeChanged;

            ResizeRedraw = true;

            checkBoxCaseSensitive.Hide();
            // The "as" cast leaves the editor's Interaction null when the shape does not implement
            // INumericInteractionShape.
            numericControl.NumericControl.Interaction = interaction as INumericInteractionShape;

            if (InteractionData.IsSurvey)
            {
                essaycontrol = new EssayShortAnswerControl();
                essaycontrol.SetInteractionData(InteractionData, Interaction.GetType());

                PanelBelowMain.Hide();
                PanelMain.Hide();
                
                PanelLeftOfMain.Show();
                PanelLeftOfMain.Controls.Add(essaycontrol);
                PanelLeftOfMain.Dock = DockStyle.Fill;
                this.essaycontrol.Dock = DockStyle.Fill;
            }
        }

        #endregion

        #region Private Methods

        void numericControl_SizeChanged(object sender, EventArgs e)
        {
            FixSize();
        }

        void FixSize()
        {
            // Only the height changes. For example, a top panel of 40, an editor bottom of 200, a
            // lower panel of 35 and a bottom panel of 50 give a minimum height of 325.
            MinimumSize = new Size(
                width: MinimumSize.Width,
                height: PanelTop.Height + numericControl.Bottom + panelBelowMain.Height + PanelBottom.Height);

            NotifyMinimumSizeChanged();
            // Repainting keeps the rule from OnPanelMainPaint at the panel's current bottom after
            // the editor grows or shrinks.
            this.PanelMain.Invalidate();
        }

        private void InitializeComponent()
        {
            this.panelBelowMain.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxCaseSensitive
            // 
            this.checkBoxCaseSensitive.AccessibleName = "checkBoxCaseSensitive";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new Point(2358, 0);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new Point(2388, 0);
            // 
            // panelBelowMain
            // 
            this.panelBelowMain.Location = new Point(58, 230);
            this.panelBelowMain.Size = new Size(946, 35);
            // 
            // panelLeftOfMain
            // 
            this.panelLeftOfMain.Size = new Size(58, 265);
            // 
            // panelMain
            // 
            this.panelMain.Size = new Size(946, 230);
            // 
            // NumericQuestionControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.MinimumSize = new Size(715, 525);
            this.Name = "NumericQuestionControl";
            this.panelBelowMain.ResumeLayout(false);
            this.panelBelowMain.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Protected Methods

        protected override int MinimumMainPanelHeight
        {
            get
            {
                // numericControl is null until the constructor assigns it, so the base height is
                // used up to that point.
                if (numericControl == null)
                    return base.MinimumMainPanelHeight;

                return numericControl.Bottom;
            }
        }

        protected override int MinimumWidth
        {
            get
            {
                // Survey layouts use the base minimum width; numeric editing needs a fixed width
                // of 640.
                if (InteractionData != null && InteractionData.IsSurvey)
                    return base.MinimumWidth;

                return 640;
            }
        }

        protected override void OnPanelMainPaint(PaintEventArgs e)
        {
            base.OnPanelMainPaint(e);

            //Draw line where Add|Delete button are.
            using (Pen pen = new Pen(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.GridListBorderMainColor))
            {
                // The rule is drawn 10 pixels above PanelMain's bottom edge and spans the numeric
                // editor's left-to-right extent.
                e.Graphics.DrawLine(pen, numericControl.Left, PanelMain.Bottom - 10,
                    numericControl.Right,
                    PanelMain.Bottom - 10);
            }
        }

        protected override void UpdateTextEntryControl()
        {
            // Both checks matter because this override can run while either reference is still
            // null.
            if (this.numericControl != null && this.numericControl.NumericControl != null)
            {
                this.numericControl.NumericControl.UpdateInteractionUi();
                this.labelChoices.Text = this.labelText;
            }
        }

        protected override bool ValidateChoiceCount()
        {
            if (InteractionData.IsSurvey)
                return true;

            // The question needs at least one acceptable answer whose comparison is not None.
            foreach (var item in Interaction.Choices)
            {
                // A choice that is not an IInteractionFreeFormChoice counts as none. An empty
                // list, or one where every choice compares as none, therefore fails validation.
                var value = (item as IInteractionFreeFormChoice)?.NumericCompareType ?? Zaldaren.Enums.InteractionNumericCompareType.none;
                if (value != Zaldaren.Enums.InteractionNumericCompareType.none)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Correctness is not checked separately for numeric questions; any state passes.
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
    }
}
