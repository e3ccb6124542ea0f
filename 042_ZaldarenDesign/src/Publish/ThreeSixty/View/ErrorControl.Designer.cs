using System.Drawing;
using System.Windows.Forms;
namespace Zaldaren.Design.Publish.ThreeSixty.View
{
    partial class ErrorControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            metroLabelText = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            metroButtonTryAgain = new Zaldaren.Windows.Forms.Metro.MetroButton();
            metroLinkLabel = new Zaldaren.Windows.Forms.Metro.MetroLinkLabel();
            SuspendLayout();
            // 
            // metroLabelText
            // 
            metroLabelText.Anchor = AnchorStyles.Top;
            metroLabelText.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Normal;
            metroLabelText.Location = new Point(0, 174);
            metroLabelText.Name = "metroLabelText";
            metroLabelText.Padding = new Padding(15, 0, 15, 0);
            metroLabelText.Size = new Size(534, 42);
            metroLabelText.TabIndex = 0;
            metroLabelText.Text = "metroLabel1";
            metroLabelText.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // metroButtonTryAgain
            // 
            metroButtonTryAgain.Anchor = AnchorStyles.Bottom;
            metroButtonTryAgain.Location = new Point(213, 476);
            metroButtonTryAgain.Name = "metroButtonTryAgain";
            metroButtonTryAgain.Size = new Size(110, 40);
            metroButtonTryAgain.TabIndex = 1;
            metroButtonTryAgain.Text = "metroButton1";
            // 
            // metroLinkLabel
            // 
            metroLinkLabel.Anchor = AnchorStyles.Top;
            metroLinkLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            metroLinkLabel.Location = new Point(0, 246);
            metroLinkLabel.Name = "metroLinkLabel";
            metroLinkLabel.Size = new Size(534, 17);
            metroLinkLabel.TabIndex = 2;
            metroLinkLabel.TabStop = true;
            metroLinkLabel.Text = "metroLinkLabel1";
            metroLinkLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // OfflineControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(metroLinkLabel);
            Controls.Add(metroButtonTryAgain);
            Controls.Add(metroLabelText);
            Name = "OfflineControl";
            Size = new Size(534, 581);
            ResumeLayout(false);
        }

        private Zaldaren.Windows.Forms.Metro.MetroLabel metroLabelText;
        private Zaldaren.Windows.Forms.Metro.MetroButton metroButtonTryAgain;
        private Zaldaren.Windows.Forms.Metro.MetroLinkLabel metroLinkLabel;
    }
}
