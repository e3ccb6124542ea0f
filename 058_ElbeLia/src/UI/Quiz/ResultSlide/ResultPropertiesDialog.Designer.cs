namespace ElbeLia.UI.Quiz.ResultSlide
{
    partial class ResultPropertiesDialog
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultPropertiesDialog));
            this.resultPropertiesControl = new ElbeLia.UI.Quiz.ResultSlide.ResultPropertiesDesignControl();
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
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // resultPropertiesControl
            // 
            resources.ApplyResources(this.resultPropertiesControl, "resultPropertiesControl");
            this.resultPropertiesControl.AllowHitTest = true;
            this.resultPropertiesControl.BackColor = System.Drawing.Color.Transparent;
            this.resultPropertiesControl.ForeColor = System.Drawing.Color.Black;
            this.resultPropertiesControl.Name = "resultPropertiesControl";
            // 
            // ResultPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.resultPropertiesControl);
            this.Name = "ResultPropertiesDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.resultPropertiesControl, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
