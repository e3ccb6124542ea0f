namespace Zaldaren.Video.Design.UserControls
{
    using System.Windows.Forms;

    public sealed partial class EncodingSettingsUserControl
    {
        private System.ComponentModel.IContainer components = null;
        private VideoSizeIndicator videoSizeIndicator;
        private Label labelVideoDimensionsSummary;
        private Zaldaren.Windows.Forms.LinkLabelEx linkLabelExCustomize;
        private Zaldaren.Windows.Forms.ComboBoxEx comboBoxEncodingSettings;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodingSettingsUserControl));
            this.videoSizeIndicator = new Zaldaren.Video.Design.UserControls.VideoSizeIndicator();
            this.labelVideoDimensionsSummary = new System.Windows.Forms.Label();
            this.linkLabelExCustomize = new Zaldaren.Windows.Forms.LinkLabelEx();
            this.comboBoxEncodingSettings = new Zaldaren.Windows.Forms.ComboBoxEx();
            this.SuspendLayout();
            //
            // videoSizeIndicator
            //
            this.videoSizeIndicator.AllowHitTest = true;
            this.videoSizeIndicator.BackColor = System.Drawing.Color.Transparent;
            this.videoSizeIndicator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("videoSizeIndicator.BackgroundImage")));
            this.videoSizeIndicator.ForeColor = System.Drawing.Color.Black;
            this.videoSizeIndicator.Location = new System.Drawing.Point(3, 30);
            this.videoSizeIndicator.Name = "videoSizeIndicator";
            this.videoSizeIndicator.Size = new System.Drawing.Size(69, 44);
            this.videoSizeIndicator.TabIndex = 1;
            this.videoSizeIndicator.TabStop = false;
            this.videoSizeIndicator.VideoHeight = 0;
            this.videoSizeIndicator.VideoWidth = 0;
            //
            // labelVideoDimensionsSummary
            //
            this.labelVideoDimensionsSummary.AutoSize = true;
            this.labelVideoDimensionsSummary.BackColor = System.Drawing.Color.Transparent;
            this.labelVideoDimensionsSummary.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVideoDimensionsSummary.Location = new System.Drawing.Point(79, 31);
            this.labelVideoDimensionsSummary.MaximumSize = new System.Drawing.Size(125, 50);
            this.labelVideoDimensionsSummary.MinimumSize = new System.Drawing.Size(125, 50);
            this.labelVideoDimensionsSummary.Name = "labelVideoDimensionsSummary";
            this.labelVideoDimensionsSummary.Size = new System.Drawing.Size(125, 50);
            this.labelVideoDimensionsSummary.TabIndex = 2;
            this.labelVideoDimensionsSummary.TabStop = false;
            this.labelVideoDimensionsSummary.Text = "Fits inside 10000x10000\r\n9999kb bit rate\r\nStereo audio at 999kbps";
            //
            // linkLabelExCustomize
            //
            this.linkLabelExCustomize.AutoSize = true;
            this.linkLabelExCustomize.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelExCustomize.Command = null;
            this.linkLabelExCustomize.Image = null;
            this.linkLabelExCustomize.LeftMargin = 2;
            this.linkLabelExCustomize.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelExCustomize.Location = new System.Drawing.Point(3, 87);
            this.linkLabelExCustomize.Name = "linkLabelExCustomize";
            this.linkLabelExCustomize.Size = new System.Drawing.Size(72, 19);
            this.linkLabelExCustomize.TabIndex = 3;
            this.linkLabelExCustomize.TabStop = true;
            this.linkLabelExCustomize.Text = "Customize...";
            this.linkLabelExCustomize.Click += new System.EventHandler(this.linkLabelExCustomize_Click);
            //
            // comboBoxEncodingSettings
            //
            this.comboBoxEncodingSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncodingSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxEncodingSettings.FormattingEnabled = true;
            this.comboBoxEncodingSettings.Location = new System.Drawing.Point(3, 3);
            this.comboBoxEncodingSettings.Name = "comboBoxEncodingSettings";
            this.comboBoxEncodingSettings.Size = new System.Drawing.Size(184, 21);
            this.comboBoxEncodingSettings.TabIndex = 0;
            this.comboBoxEncodingSettings.TabStop = true;
            this.comboBoxEncodingSettings.SelectedIndexChanged += new System.EventHandler(this.comboBoxEncodingSettings_SelectedIndexChanged);
            //
            // EncodingSettingsUserControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.videoSizeIndicator);
            this.Controls.Add(this.labelVideoDimensionsSummary);
            this.Controls.Add(this.linkLabelExCustomize);
            this.Controls.Add(this.comboBoxEncodingSettings);
            this.Name = "EncodingSettingsUserControl";
            this.Size = new System.Drawing.Size(210, 116);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
