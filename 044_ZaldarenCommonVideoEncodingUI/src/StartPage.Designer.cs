using System.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI
{
	partial class StartPage
	{
		private System.ComponentModel.IContainer components = null;
		private CustomLinkLabelEx linkLabelExImportVideo;
		private CustomLinkLabelEx linkLabelExRecordWebcam;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPage));
			this.linkLabelExImportVideo = new CustomLinkLabelEx ();
			this.linkLabelExRecordWebcam = new CustomLinkLabelEx ();
			this.SuspendLayout();
			// 
			// linkLabelExImportVideo
			// 
			this.linkLabelExImportVideo.AutoSize = true;
			this.linkLabelExImportVideo.BackColor = Color.Transparent;
			this.linkLabelExImportVideo.BackgroundImageLayout = ImageLayout.None;
			this.linkLabelExImportVideo.Command = null;
			this.linkLabelExImportVideo.DisabledTextColor = Color.FromArgb (69, 69, 69);
			this.linkLabelExImportVideo.DrawDisabledImage = false;
			this.linkLabelExImportVideo.HoverTextColor = Color.FromArgb (49, 106, 197);
			this.linkLabelExImportVideo.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelExImportVideo.Image")));
			this.linkLabelExImportVideo.LeftMargin = 40;
			this.linkLabelExImportVideo.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkLabelExImportVideo.Location = new Point (44, 141);
			this.linkLabelExImportVideo.Margin = new Padding (0);
			this.linkLabelExImportVideo.Name = "linkLabelExImportVideo";
			this.linkLabelExImportVideo.Size = new System.Drawing.Size(138, 50);
			this.linkLabelExImportVideo.TabIndex = 0;
			this.linkLabelExImportVideo.Text = "Import a video file";
			this.linkLabelExImportVideo.TextColor = Color.FromArgb (69, 69, 69);
			this.linkLabelExImportVideo.MouseClick += new MouseEventHandler(this.linkLabelExImportVideo_MouseClick);
			// 
			// linkLabelExRecordWebcam
			// 
			this.linkLabelExRecordWebcam.AutoSize = true;
			this.linkLabelExRecordWebcam.BackColor = Color.Transparent;
			this.linkLabelExRecordWebcam.BackgroundImageLayout = ImageLayout.None;
			this.linkLabelExRecordWebcam.Command = null;
			this.linkLabelExRecordWebcam.DisabledTextColor = Color.FromArgb (69, 69, 69);
			this.linkLabelExRecordWebcam.DrawDisabledImage = false;
			this.linkLabelExRecordWebcam.HoverTextColor = Color.FromArgb (49, 106, 197);
			this.linkLabelExRecordWebcam.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelExRecordWebcam.Image")));
			this.linkLabelExRecordWebcam.LeftMargin = 40;
			this.linkLabelExRecordWebcam.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkLabelExRecordWebcam.Location = new Point (44, 191);
			this.linkLabelExRecordWebcam.Margin = new Padding (0);
			this.linkLabelExRecordWebcam.Name = "linkLabelExRecordWebcam";
			this.linkLabelExRecordWebcam.Size = new System.Drawing.Size (156, 38);
			this.linkLabelExRecordWebcam.TabIndex = 1;
			this.linkLabelExRecordWebcam.Text = "Record your webcam";
			this.linkLabelExRecordWebcam.TextColor = Color.FromArgb (69, 69, 69);
			this.linkLabelExRecordWebcam.MouseClick += new MouseEventHandler(this.linkLabelExRecordWebcam_MouseClick);
			// 
			// StartPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.BackgroundImage = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.startscreen_base;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add (this.linkLabelExRecordWebcam);
			this.Controls.Add (this.linkLabelExImportVideo);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "StartPage";
			this.Size = new Size (724, 420);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
