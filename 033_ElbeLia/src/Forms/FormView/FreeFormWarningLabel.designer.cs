namespace ElbeLia.Forms.FormView
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms.Metro;

    public sealed partial class FreeFormWarningLabel
    {
        private IContainer components = null;

        private MetroLabel label;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FreeFormWarningLabel));
            this.label = new MetroLabel();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.LabelType = MetroLabelType.Secondary;
            this.label.Name = "label";
            // 
            // FreeFormWarningLabel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label);
            this.Name = "FreeFormWarningLabel";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
