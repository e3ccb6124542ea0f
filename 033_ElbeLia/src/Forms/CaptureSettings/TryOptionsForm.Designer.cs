namespace ElbeLia.Forms.CaptureSettings
{
    partial class TryOptionsForm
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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TryOptionsForm));
            this.checkBoxShowCorrectFeedback = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowIncorrectFeedback = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowTryAgainFeedback = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowHandCursor = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowHintCaptions = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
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
            // checkBoxShowCorrectFeedback
            // 
            resources.ApplyResources(this.checkBoxShowCorrectFeedback, "checkBoxShowCorrectFeedback");
            this.checkBoxShowCorrectFeedback.Name = "checkBoxShowCorrectFeedback";
            this.checkBoxShowCorrectFeedback.WordWrap = false;
            // 
            // checkBoxShowIncorrectFeedback
            // 
            resources.ApplyResources(this.checkBoxShowIncorrectFeedback, "checkBoxShowIncorrectFeedback");
            this.checkBoxShowIncorrectFeedback.Name = "checkBoxShowIncorrectFeedback";
            this.checkBoxShowIncorrectFeedback.WordWrap = false;
            // 
            // checkBoxShowTryAgainFeedback
            // 
            resources.ApplyResources(this.checkBoxShowTryAgainFeedback, "checkBoxShowTryAgainFeedback");
            this.checkBoxShowTryAgainFeedback.Name = "checkBoxShowTryAgainFeedback";
            this.checkBoxShowTryAgainFeedback.WordWrap = false;
            // 
            // checkBoxShowHandCursor
            // 
            resources.ApplyResources(this.checkBoxShowHandCursor, "checkBoxShowHandCursor");
            this.checkBoxShowHandCursor.Name = "checkBoxShowHandCursor";
            this.checkBoxShowHandCursor.WordWrap = false;
            // 
            // checkBoxShowHintCaptions
            // 
            resources.ApplyResources(this.checkBoxShowHintCaptions, "checkBoxShowHintCaptions");
            this.checkBoxShowHintCaptions.Name = "checkBoxShowHintCaptions";
            this.checkBoxShowHintCaptions.WordWrap = false;
            // 
            // TryOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkBoxShowCorrectFeedback);
            this.Controls.Add(this.checkBoxShowIncorrectFeedback);
            this.Controls.Add(this.checkBoxShowTryAgainFeedback);
            this.Controls.Add(this.checkBoxShowHandCursor);
            this.Controls.Add(this.checkBoxShowHintCaptions);
            this.Name = "TryOptionsForm";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.checkBoxShowHintCaptions, 0);
            this.Controls.SetChildIndex(this.checkBoxShowHandCursor, 0);
            this.Controls.SetChildIndex(this.checkBoxShowTryAgainFeedback, 0);
            this.Controls.SetChildIndex(this.checkBoxShowIncorrectFeedback, 0);
            this.Controls.SetChildIndex(this.checkBoxShowCorrectFeedback, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowCorrectFeedback;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowIncorrectFeedback;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowTryAgainFeedback;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowHandCursor;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowHintCaptions;
    }
}
