namespace Zaldaren.Design.Publish
{
    public class WebTarget : PublishMobileTarget
    {
        private System.ComponentModel.IContainer components;

        public WebTarget()
        {
            InitializeComponent();
        }

        public WebTarget(Zaldaren.Windows.Forms.Publishing.IPublishTarget target) : base(target)
        {
            InitializeComponent();
            this.Name = this.AccessibleName = "WebTarget";
            UpdateMobileUI();
            this.labelLocation.Text = Zaldaren.Design.Properties.Resources.PublishWebTargetTitle;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebTarget));
            SuspendLayout();
            // 
            // labelMobile
            // 
            resources.ApplyResources(this.labelMobile, "labelMobile");
            // 
            // linkLabelLearnMore
            // 
            resources.ApplyResources(this.linkLabelLearnMore, "linkLabelLearnMore");
            // 
            // labelProperties
            // 
            resources.ApplyResources(this.labelProperties, "labelProperties");
            // 
            // panelProperties
            // 
            resources.ApplyResources(this.panelProperties, "panelProperties");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            // 
            // WebTarget
            // 
            this.Name = "WebTarget";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public override string LegacyAudioCompressionPrefix
        {
            get { return "web_"; }
        }
    }
}
