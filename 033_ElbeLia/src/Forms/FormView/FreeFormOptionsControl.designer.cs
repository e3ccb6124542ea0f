namespace ElbeLia.Forms.FormView
{
    using System.ComponentModel;

    public sealed partial class FreeFormOptionsControl
    {
        private IContainer components = null;

        private FreeFormWarningLabel freeFormWarningLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.freeFormWarningLabel = new FreeFormWarningLabel();
            this.SuspendLayout();
            // 
            // freeFormWarningLabel
            // 
            this.freeFormWarningLabel.AllowHitTest = true;
            this.freeFormWarningLabel.BackColor = System.Drawing.Color.Transparent;
            this.freeFormWarningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freeFormWarningLabel.ForeColor = System.Drawing.Color.Black;
            this.freeFormWarningLabel.LabelText = "Warning";
            this.freeFormWarningLabel.Location = new System.Drawing.Point(0, 0);
            this.freeFormWarningLabel.Name = "freeFormWarningLabel";
            this.freeFormWarningLabel.Size = new System.Drawing.Size(198, 59);
            this.freeFormWarningLabel.TabIndex = 0;
            // 
            // FreeFormOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.freeFormWarningLabel);
            this.Name = "FreeFormOptionsControl";
            this.Size = new System.Drawing.Size(198, 59);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
