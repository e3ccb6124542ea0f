/*
 * Hosts a NumericControl inside a scroll panel and keeps its own height equal to the inner
 * control's height. This lets the parent, which docks it at the top, follow its growth through
 * SizeChanged. The designer turns history off, and the constructor then turns it on.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ElbeLia.Properties;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public sealed class NumericQuestionNumericControl : Zaldaren.Windows.Forms.BaseUserControl
    {
        #region Fields

        private IContainer components;
        private NumericControl numericControl;
        private Zaldaren.Windows.Forms.PanelEx panelScroll;

        #endregion

        #region Public Properties

        public NumericControl NumericControl
        {
            get { return numericControl; }
        }

        #endregion

        #region Constructors

        public NumericQuestionNumericControl()
        {
            InitializeComponent();
            // Overrides the false value set in InitializeComponent.
            numericControl.UseHistory = true;
            numericControl.SizeChanged += numericControl_SizeChanged;
            // Syncs the height once at the start, since SizeChanged only reports later changes.
            FixSize();
        }

        #endregion

        #region Private Methods

        void numericControl_SizeChanged(object sender, System.EventArgs e)
        {
            FixSize();
        }

        void FixSize()
        {
            // Only the height is copied; the width is left to the docking set by the parent.
            Height = numericControl.Height;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NumericQuestionNumericControl));
            this.numericControl = new NumericControl();
            this.panelScroll = new Zaldaren.Windows.Forms.PanelEx();
            this.panelScroll.SuspendLayout();
            this.SuspendLayout();
            // 
            // numericControl
            // 
            resources.ApplyResources(this.numericControl, "numericControl");
            this.numericControl.AllowHitTest = true;
            this.numericControl.BackColor = System.Drawing.Color.Transparent;
            this.numericControl.ForeColor = System.Drawing.Color.Black;
            this.numericControl.Interaction = null;
            this.numericControl.Name = "numericControl";
            this.numericControl.UseHistory = false;
            // 
            // panelScroll
            // 
            this.panelScroll.Controls.Add(this.numericControl);
            resources.ApplyResources(this.panelScroll, "panelScroll");
            this.panelScroll.Name = "panelScroll";
            // 
            // NumericQuestionNumericControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panelScroll);
            this.Name = "NumericQuestionNumericControl";
            this.panelScroll.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Protected Methods
        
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
