namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import
{
    partial class AutoGenerateCaptionsOptionPanel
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoGenerateCaptionsOptionPanel));
            this.generateClosedCaptionsCheckBox = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.AiProcessingNoteLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.SuspendLayout();
            // 
            // generateClosedCaptionsCheckBox
            // 
            resources.ApplyResources(this.generateClosedCaptionsCheckBox, "generateClosedCaptionsCheckBox");
            this.generateClosedCaptionsCheckBox.Name = "generateClosedCaptionsCheckBox";
            this.generateClosedCaptionsCheckBox.WordWrap = false;
            // 
            // AiProcessingNoteLabel
            // 
            resources.ApplyResources(this.AiProcessingNoteLabel, "AiProcessingNoteLabel");
            this.AiProcessingNoteLabel.Name = "AiProcessingNoteLabel";
            // 
            // AutoGenerateCaptionsOptionPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.AiProcessingNoteLabel);
            this.Controls.Add(this.generateClosedCaptionsCheckBox);
            this.Name = "AutoGenerateCaptionsOptionPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

        private Zaldaren.Windows.Forms.Metro.MetroCheckBox generateClosedCaptionsCheckBox;
        private Zaldaren.Windows.Forms.Metro.MetroLabel AiProcessingNoteLabel;
    }
}
