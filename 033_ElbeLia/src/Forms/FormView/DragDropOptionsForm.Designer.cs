using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView
{
    partial class DragDropOptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DragDropOptionsForm));
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            resources.ApplyResources(this.cancelButton, "cancelButton");
            resources.ApplyResources(this.okButton, "okButton");
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            resources.ApplyResources(this, "$this");
            this.Name = "DragDropOptionsForm";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
