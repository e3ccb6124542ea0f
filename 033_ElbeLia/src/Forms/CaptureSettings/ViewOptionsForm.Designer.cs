namespace ElbeLia.Forms.CaptureSettings
{
    partial class ViewOptionsForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ViewOptionsForm));
            this.checkBoxAddCaptions = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowMouse = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxAddClickHighlightBoxes = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Click += new global::System.EventHandler(this.okButton_Click);
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // checkBoxAddCaptions
            // 
            resources.ApplyResources(this.checkBoxAddCaptions, "checkBoxAddCaptions");
            this.checkBoxAddCaptions.Name = "checkBoxAddCaptions";
            this.checkBoxAddCaptions.WordWrap = false;
            // 
            // checkBoxShowMouse
            // 
            resources.ApplyResources(this.checkBoxShowMouse, "checkBoxShowMouse");
            this.checkBoxShowMouse.Name = "checkBoxShowMouse";
            this.checkBoxShowMouse.WordWrap = false;
            // 
            // checkBoxAddClickHighlightBoxes
            // 
            resources.ApplyResources(this.checkBoxAddClickHighlightBoxes, "checkBoxAddClickHighlightBoxes");
            this.checkBoxAddClickHighlightBoxes.Name = "checkBoxAddClickHighlightBoxes";
            this.checkBoxAddClickHighlightBoxes.WordWrap = false;
            // 
            // ViewOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkBoxAddCaptions);
            this.Controls.Add(this.checkBoxShowMouse);
            this.Controls.Add(this.checkBoxAddClickHighlightBoxes);
            this.Name = "ViewOptionsForm";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.checkBoxAddClickHighlightBoxes, 0);
            this.Controls.SetChildIndex(this.checkBoxShowMouse, 0);
            this.Controls.SetChildIndex(this.checkBoxAddCaptions, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxAddCaptions;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowMouse;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxAddClickHighlightBoxes;
    }
}
