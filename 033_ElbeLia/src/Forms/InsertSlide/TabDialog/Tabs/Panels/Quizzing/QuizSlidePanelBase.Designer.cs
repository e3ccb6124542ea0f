namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    partial class QuizSlidePanelBase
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
            if(disposing)
            {
                System.IDisposable viewData = slidePicker.GroupViewPanel.ViewData;
                if(viewData != null)
                {
                    viewData.Dispose();
                    slidePicker.GroupViewPanel.ViewData = null;
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuizSlidePanelBase));
            this.panelMain = new Zaldaren.Windows.Forms.PanelEx();
            this.slidePicker = new Zaldaren.Windows.Forms.ImportGroupViewControl();
            this.panelRight = new Zaldaren.Windows.Forms.PanelEx();
            this.labelTitle = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelDescription = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.pictureBox = new ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing.QuizSamplePictureBox();
            this.panelMain.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.slidePicker);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // slidePicker
            // 
            this.slidePicker.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(204)))), ((int)(((byte)(209)))));
            resources.ApplyResources(this.slidePicker, "slidePicker");
            this.slidePicker.Name = "slidePicker";
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.labelTitle);
            this.panelRight.Controls.Add(this.labelDescription);
            this.panelRight.Controls.Add(this.pictureBox);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Primary;
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // pictureBox
            // 
            this.pictureBox.Image = null;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            // 
            // QuizSlidePanelBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelRight);
            this.Name = "QuizSlidePanelBase";
            this.panelMain.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Zaldaren.Windows.Forms.PanelEx panelMain;
        private Zaldaren.Windows.Forms.PanelEx panelRight;
        private Zaldaren.Windows.Forms.ImportGroupViewControl slidePicker;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelDescription;
        private QuizSamplePictureBox pictureBox;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelTitle;
    }
}
