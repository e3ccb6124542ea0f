namespace ElbeLia.Forms.SlideNumbers;

partial class ExcludeSlidesForm
{
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcludeSlidesForm));
        this.slideCountListbox = new ExcludeSlidesListBox();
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
        // slideCountListbox
        // 
        resources.ApplyResources(this.slideCountListbox, "slideCountListbox");
        this.slideCountListbox.Name = "slideCountListbox";
        // 
        // ExcludeSlidesForm
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.slideCountListbox);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        this.Name = "ExcludeSlidesForm";
        this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.slideCountListbox, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
