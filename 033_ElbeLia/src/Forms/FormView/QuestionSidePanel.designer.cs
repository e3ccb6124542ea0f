namespace ElbeLia.Forms.FormView
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;

    public sealed partial class QuestionSidePanel
    {
        private IContainer components = null;
        private PanelEx panelTop;
        private PanelEx panelThumbHost;
        private ThumbnailPanel panelThumb;
        private ViewSwitcherButton toggleButtons;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuestionSidePanel));
            this.panelTop = new PanelEx();
            this.toggleButtons = new ViewSwitcherButton();
            this.panelThumbHost = new PanelEx();
            this.panelThumb = new ThumbnailPanel();
            this.panelTop.SuspendLayout();
            this.panelThumbHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Controls.Add(this.toggleButtons);
            this.panelTop.Name = "panelTop";
            // 
            // toggleButtons
            // 
            resources.ApplyResources(this.toggleButtons, "toggleButtons");
            this.toggleButtons.BackColor = Color.White;
            this.toggleButtons.Name = "toggleButtons";
            this.toggleButtons.SelectedIndex = 0;
            // 
            // panelThumbHost
            // 
            resources.ApplyResources(this.panelThumbHost, "panelThumbHost");
            this.panelThumbHost.Controls.Add(this.panelThumb);
            this.panelThumbHost.Name = "panelThumbHost";
            // 
            // panelThumb
            // 
            resources.ApplyResources(this.panelThumb, "panelThumb");
            this.panelThumb.Name = "panelThumb";
            // 
            // QuestionSidePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panelThumbHost);
            this.Controls.Add(this.panelTop);
            this.Name = "QuestionSidePanel";
            this.panelTop.ResumeLayout(false);
            this.panelThumbHost.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
