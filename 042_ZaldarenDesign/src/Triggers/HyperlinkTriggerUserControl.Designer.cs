namespace Zaldaren.Design.Triggers
{
    partial class HyperlinkTriggerUserControl
    {
        private System.ComponentModel.IContainer components;

        private Zaldaren.Windows.Forms.Metro.MetroTextBox textBoxLink;

        private Zaldaren.Windows.Forms.Metro.MetroLabel labelLink;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HyperlinkTriggerUserControl));
            this.textBoxLink = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
            this.labelLink = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.SuspendLayout();
            // 
            // textBoxLink
            // 
            resources.ApplyResources(this.textBoxLink, "textBoxLink");
            this.textBoxLink.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBoxLink.Name = "textBoxLink";
            // 
            // labelLink
            // 
            resources.ApplyResources(this.labelLink, "labelLink");
            this.labelLink.Name = "labelLink";
            // 
            // HyperlinkTriggerUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.textBoxLink);
            this.Controls.Add(this.labelLink);
            this.Name = "HyperlinkTriggerUserControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
