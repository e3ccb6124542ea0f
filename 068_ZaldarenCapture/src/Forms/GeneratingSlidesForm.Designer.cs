using System.Windows.Forms;

namespace Zaldaren.Capture.Forms
{
    public sealed partial class GeneratingSlidesForm
    {
        private System.ComponentModel.IContainer components;
        private Windows.Forms.Metro.MetroLabel label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneratingSlidesForm));
            label1 = new Windows.Forms.Metro.MetroLabel();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // GeneratingSlidesForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            CausesValidation = false;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.None;
            MinimizeBox = false;
            Name = "GeneratingSlidesForm";
            TopMost = true;
            ResumeLayout(false);
        }
    }
}
