namespace ElbeLia.Forms.CaptureSettings
{
    partial class TestOptionsForm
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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TestOptionsForm));
            this.checkBoxShowTryAgainFeedback = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowCorrectFeedback = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxShowIncorrectFeedback = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxCreateResultSlide = new global::Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.labelEx2 = new global::Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxAttempts = new global::Zaldaren.Windows.Forms.Metro.MetroComboBox();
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
            // checkBoxShowTryAgainFeedback
            // 
            resources.ApplyResources(this.checkBoxShowTryAgainFeedback, "checkBoxShowTryAgainFeedback");
            this.checkBoxShowTryAgainFeedback.Name = "checkBoxShowTryAgainFeedback";
            this.checkBoxShowTryAgainFeedback.WordWrap = false;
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
            // checkBoxCreateResultSlide
            // 
            resources.ApplyResources(this.checkBoxCreateResultSlide, "checkBoxCreateResultSlide");
            this.checkBoxCreateResultSlide.Name = "checkBoxCreateResultSlide";
            this.checkBoxCreateResultSlide.WordWrap = false;
            // 
            // labelEx2
            // 
            resources.ApplyResources(this.labelEx2, "labelEx2");
            this.labelEx2.Name = "labelEx2";
            // 
            // comboBoxAttempts
            // 
            this.comboBoxAttempts.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAttempts.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAttempts, "comboBoxAttempts");
            this.comboBoxAttempts.Name = "comboBoxAttempts";
            this.comboBoxAttempts.SelectedIndexChanged += new global::System.EventHandler(this.comboBoxAttempts_SelectedIndexChanged);
            // 
            // TestOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelEx2);
            this.Controls.Add(this.comboBoxAttempts);
            this.Controls.Add(this.checkBoxCreateResultSlide);
            this.Controls.Add(this.checkBoxShowCorrectFeedback);
            this.Controls.Add(this.checkBoxShowTryAgainFeedback);
            this.Controls.Add(this.checkBoxShowIncorrectFeedback);
            this.Name = "TestOptionsForm";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.checkBoxShowIncorrectFeedback, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.checkBoxShowTryAgainFeedback, 0);
            this.Controls.SetChildIndex(this.checkBoxShowCorrectFeedback, 0);
            this.Controls.SetChildIndex(this.checkBoxCreateResultSlide, 0);
            this.Controls.SetChildIndex(this.comboBoxAttempts, 0);
            this.Controls.SetChildIndex(this.labelEx2, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowTryAgainFeedback;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxCreateResultSlide;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowCorrectFeedback;
        private global::Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxShowIncorrectFeedback;
        private global::Zaldaren.Windows.Forms.Metro.MetroLabel labelEx2;
        private global::Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxAttempts;
    }
}
