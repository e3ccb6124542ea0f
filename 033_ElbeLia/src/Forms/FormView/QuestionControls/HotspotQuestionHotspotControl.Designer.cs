namespace ElbeLia.Forms.FormView.QuestionControls
{
    using System.ComponentModel;
    using System.Drawing;
    using Zaldaren.Windows.Forms;

    partial class HotspotQuestionHotspotControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private PanelEx panelMain;
        private HotspotInteractionPanel hotspotPanel;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelChoices;
        private PanelEx panelTop;
        private PanelEx panelBottom;
        private Zaldaren.Windows.Forms.Metro.MetroToolTextButton buttonDelete;
        private HotspotDropDown buttonHotspot;
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonImage;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(HotspotQuestionHotspotControl));
            this.panelMain = new Zaldaren.Windows.Forms.PanelEx();
            this.panelBottom = new Zaldaren.Windows.Forms.PanelEx();
            this.buttonDelete = new Zaldaren.Windows.Forms.Metro.MetroToolTextButton();
            this.buttonHotspot = new ElbeLia.Forms.FormView.QuestionControls.HotspotDropDown();
            this.buttonImage = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.hotspotPanel = new ElbeLia.Forms.FormView.QuestionControls.HotspotInteractionPanel();
            this.labelChoices = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelTop = new Zaldaren.Windows.Forms.PanelEx();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelBottom);
            this.panelMain.Controls.Add(this.hotspotPanel);
            this.panelMain.Name = "panelMain";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.buttonDelete);
            this.panelBottom.Controls.Add(this.buttonHotspot);
            this.panelBottom.Controls.Add(this.buttonImage);
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            // 
            // buttonHotspot
            // 
            resources.ApplyResources(this.buttonHotspot, "buttonHotspot");
            this.buttonHotspot.Name = "buttonHotspot";
            this.buttonHotspot.ShowDropArrow = true;
            // 
            // buttonImage
            // 
            resources.ApplyResources(this.buttonImage, "buttonImage");
            this.buttonImage.Name = "buttonImage";
            // 
            // hotspotPanel
            // 
            resources.ApplyResources(this.hotspotPanel, "hotspotPanel");
            this.hotspotPanel.BackColor = System.Drawing.Color.Transparent;
            this.hotspotPanel.Name = "hotspotPanel";
            this.hotspotPanel.ParentControl = null;
            this.hotspotPanel.SelectedChoice = null;
            // 
            // labelChoices
            // 
            resources.ApplyResources(this.labelChoices, "labelChoices");
            this.labelChoices.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Secondary;
            this.labelChoices.Name = "labelChoices";
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Controls.Add(this.labelChoices);
            this.panelTop.Name = "panelTop";
            // 
            // HotspotQuestionHotspotControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Name = "HotspotQuestionHotspotControl";
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
