using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Options
{
    internal sealed partial class FeatureOptions
    {
        private System.ComponentModel.IContainer components;

        private MetroLabel labelAiAssistant;
        private MetroLabel labelAppNotifications;
        private MetroCheckBox checkboxTranslation;
        private MetroLabel labelHeader;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private MetroLabel labelText;
        private MetroCheckBox checkBoxUpgradeText;
        private MetroCheckBox checkBoxAppNotifications;
        private MetroCheckBox checkBoxAutoAiClosedCaptions;
        private MetroCheckBox checkBoxAutoAiProjectOpenClosedCaptions;
        private MetroCheckBox checkBoxAutoAiAltText;
        private System.Windows.Forms.Label labelAiDisclaimer;
        private System.Windows.Forms.Label autoAiProjectOpenClosedCaptionsDisclaimer;

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureOptions));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelAiAssistant = new MetroLabel();
            this.checkBoxAutoAiClosedCaptions = new MetroCheckBox();
            this.checkBoxAutoAiProjectOpenClosedCaptions = new MetroCheckBox();
            this.checkBoxAutoAiAltText = new MetroCheckBox();
            this.labelAiDisclaimer = new System.Windows.Forms.Label();
            this.autoAiProjectOpenClosedCaptionsDisclaimer = new System.Windows.Forms.Label();
            this.labelHeader = new MetroLabel();
            this.checkboxTranslation = new MetroCheckBox();
            this.labelText = new MetroLabel();
            this.checkBoxUpgradeText = new MetroCheckBox();
            this.labelAppNotifications = new MetroLabel();
            this.checkBoxAppNotifications = new MetroCheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelAiAssistant);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxAutoAiClosedCaptions);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxAutoAiProjectOpenClosedCaptions);
            this.flowLayoutPanel1.Controls.Add(this.autoAiProjectOpenClosedCaptionsDisclaimer);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxAutoAiAltText);
            this.flowLayoutPanel1.Controls.Add(this.labelAiDisclaimer);
            this.flowLayoutPanel1.Controls.Add(this.labelHeader);
            this.flowLayoutPanel1.Controls.Add(this.checkboxTranslation);
            this.flowLayoutPanel1.Controls.Add(this.labelText);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxUpgradeText);
            this.flowLayoutPanel1.Controls.Add(this.labelAppNotifications);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxAppNotifications);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelAiAssistant
            // 
            resources.ApplyResources(this.labelAiAssistant, "labelAiAssistant");
            this.labelAiAssistant.LabelType = MetroLabelType.Header;
            this.labelAiAssistant.Name = "labelAiAssistant";
            // 
            // checkBoxAutoAiClosedCaptions
            // 
            resources.ApplyResources(this.checkBoxAutoAiClosedCaptions, "checkBoxAutoAiClosedCaptions");
            this.checkBoxAutoAiClosedCaptions.Name = "checkBoxAutoAiClosedCaptions";
            this.checkBoxAutoAiClosedCaptions.WordWrap = true;
            // 
            // checkBoxAutoAiProjectOpenClosedCaptions
            // 
            resources.ApplyResources(this.checkBoxAutoAiProjectOpenClosedCaptions, "checkBoxAutoAiProjectOpenClosedCaptions");
            this.checkBoxAutoAiProjectOpenClosedCaptions.Name = "checkBoxAutoAiProjectOpenClosedCaptions";
            this.checkBoxAutoAiProjectOpenClosedCaptions.WordWrap = true;
            // 
            // autoAiProjectOpenClosedCaptionsDisclaimer
            // 
            resources.ApplyResources(this.autoAiProjectOpenClosedCaptionsDisclaimer, "autoAiProjectOpenClosedCaptionsDisclaimer");
            this.autoAiProjectOpenClosedCaptionsDisclaimer.ForeColor = Windows.Forms.Metro.MetroTheme.ColorTable.ButtonNormalDownColor;
            this.autoAiProjectOpenClosedCaptionsDisclaimer.Margin = new System.Windows.Forms.Padding(42, 0, 3, 0);
            this.autoAiProjectOpenClosedCaptionsDisclaimer.Name = "autoAiProjectOpenClosedCaptionsDisclaimer";
            this.checkBoxAutoAiProjectOpenClosedCaptions.AccessibleDescription = this.autoAiProjectOpenClosedCaptionsDisclaimer.Text;
            // 
            // checkBoxAutoAiAltText
            // 
            resources.ApplyResources(this.checkBoxAutoAiAltText, "checkBoxAutoAiAltText");
            this.checkBoxAutoAiAltText.Margin = new System.Windows.Forms.Padding(18, 4, 4, 4);
            this.checkBoxAutoAiAltText.Name = "checkBoxAutoAiAltText";
            this.checkBoxAutoAiAltText.WordWrap = true;
            // 
            // labelAiDisclaimer
            // 
            resources.ApplyResources(this.labelAiDisclaimer, "labelAiDisclaimer");
            this.labelAiDisclaimer.ForeColor = System.Drawing.Color.FromArgb(84, 103, 110);
            this.labelAiDisclaimer.Name = "labelAiDisclaimer";
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.LabelType = MetroLabelType.Header;
            this.labelHeader.Name = "labelHeader";
            // 
            // checkboxTranslation
            // 
            resources.ApplyResources(this.checkboxTranslation, "checkboxTranslation");
            this.checkboxTranslation.Name = "checkboxTranslation";
            this.checkboxTranslation.WordWrap = false;
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.LabelType = MetroLabelType.Header;
            this.labelText.Name = "labelText";
            // 
            // checkBoxUpgradeText
            // 
            resources.ApplyResources(this.checkBoxUpgradeText, "checkBoxUpgradeText");
            this.checkBoxUpgradeText.Name = "checkBoxUpgradeText";
            this.checkBoxUpgradeText.WordWrap = true;
            // 
            // labelAppNotifications
            // 
            resources.ApplyResources(this.labelAppNotifications, "labelAppNotifications");
            this.labelAppNotifications.LabelType = MetroLabelType.Header;
            this.labelAppNotifications.Name = "labelAppNotifications";
            // 
            // checkBoxAppNotifications
            // 
            resources.ApplyResources(this.checkBoxAppNotifications, "checkBoxAppNotifications");
            this.checkBoxAppNotifications.Name = "checkBoxAppNotifications";
            this.checkBoxAppNotifications.WordWrap = true;
            // 
            // FeatureOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "FeatureOptions";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
