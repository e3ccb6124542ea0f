namespace Zaldaren.Common.Video.Encoding.UI
{
	partial class PublishDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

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
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDialog));
			this.labelFolder = new System.Windows.Forms.Label();
			this.labelPublish = new System.Windows.Forms.Label();
			this.textBoxFolder = new System.Windows.Forms.TextBox();
			this.zaldarenButtonBrowse = new Zaldaren.Windows.Forms.ZaldarenButton();
			this.labelProperties = new System.Windows.Forms.Label();
			this.labelQuality = new System.Windows.Forms.Label();
			this.comboBoxEncodingSettings = new System.Windows.Forms.ComboBox();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new System.Windows.Forms.Label();
			this.labelRemainingTime = new System.Windows.Forms.Label();
			this.labelRemainingTimeValue = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.linkLabelExCustomize = new Zaldaren.Windows.Forms.LinkLabelEx();
			this.labelVideoDimensionsSummary = new System.Windows.Forms.Label();
			this.linkLabelExBatchEncoding = new Zaldaren.Windows.Forms.LinkLabelEx();
			this.labelBatchVideoStatus = new System.Windows.Forms.Label();
			this.linkLabelExBatchVideos = new Zaldaren.Windows.Forms.LinkLabelEx();
			this.videoSizeIndicator = new Zaldaren.Common.Video.Encoding.UI.VideoSizeIndicator();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bottomPanel
			// 
			this.bottomPanel.Location = new System.Drawing.Point(0, 305);
			this.bottomPanel.Size = new System.Drawing.Size(454, 43);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(370, 10);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.okButton.Location = new System.Drawing.Point(289, 10);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "&Publish";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// informationPanel
			// 
			this.informationPanel.Content = "Publish your video to Flash Video (FLV)";
			this.informationPanel.Size = new System.Drawing.Size(454, 66);
			this.informationPanel.Title = "Publish";
			// 
			// learnMoreLabel
			// 
			this.learnMoreLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.learnMoreLabel.Size = new System.Drawing.Size(264, 24);
			this.learnMoreLabel.TabIndex = 6;
			this.learnMoreLabel.Text = "Learn more about publishing";
			this.learnMoreLabel.Visible = true;
			// 
			// labelFolder
			// 
			this.labelFolder.AutoSize = true;
			this.labelFolder.BackColor = System.Drawing.Color.Transparent;
			this.labelFolder.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelFolder.Location = new System.Drawing.Point(14, 109);
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.Size = new System.Drawing.Size(44, 13);
			this.labelFolder.TabIndex = 2;
			this.labelFolder.Text = "Folder: ";
			// 
			// labelPublish
			// 
			this.labelPublish.AutoSize = true;
			this.labelPublish.BackColor = System.Drawing.Color.Transparent;
			this.labelPublish.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelPublish.Location = new System.Drawing.Point(13, 81);
			this.labelPublish.Name = "labelPublish";
			this.labelPublish.Size = new System.Drawing.Size(98, 13);
			this.labelPublish.TabIndex = 3;
			this.labelPublish.Text = "Publish Location";
			// 
			// textBoxFolder
			// 
			this.textBoxFolder.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.textBoxFolder.Location = new System.Drawing.Point(62, 106);
			this.textBoxFolder.Name = "textBoxFolder";
			this.textBoxFolder.Size = new System.Drawing.Size(349, 21);
			this.textBoxFolder.TabIndex = 0;
			// 
			// zaldarenButtonBrowse
			// 
			this.zaldarenButtonBrowse.BackColor = System.Drawing.Color.White;
			this.zaldarenButtonBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.zaldarenButtonBrowse.Location = new System.Drawing.Point(420, 106);
			this.zaldarenButtonBrowse.Name = "zaldarenButtonBrowse";
			this.zaldarenButtonBrowse.Size = new System.Drawing.Size(25, 21);
			this.zaldarenButtonBrowse.TabIndex = 1;
			this.zaldarenButtonBrowse.Text = "...";
			this.zaldarenButtonBrowse.UseVisualStyleBackColor = true;
			this.zaldarenButtonBrowse.Click += new System.EventHandler(this.zaldarenButtonBrowse_Click);
			// 
			// labelProperties
			// 
			this.labelProperties.AutoSize = true;
			this.labelProperties.BackColor = System.Drawing.Color.Transparent;
			this.labelProperties.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelProperties.Location = new System.Drawing.Point(13, 169);
			this.labelProperties.Name = "labelProperties";
			this.labelProperties.Size = new System.Drawing.Size(109, 13);
			this.labelProperties.TabIndex = 6;
			this.labelProperties.Text = "Movie Dimensions";
			// 
			// labelQuality
			// 
			this.labelQuality.AutoSize = true;
			this.labelQuality.BackColor = System.Drawing.Color.Transparent;
			this.labelQuality.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelQuality.Location = new System.Drawing.Point(14, 199);
			this.labelQuality.Name = "labelQuality";
			this.labelQuality.Size = new System.Drawing.Size(47, 13);
			this.labelQuality.TabIndex = 7;
			this.labelQuality.Text = "Presets:";
			// 
			// comboBoxEncodingSettings
			// 
			this.comboBoxEncodingSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxEncodingSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.comboBoxEncodingSettings.FormattingEnabled = true;
			this.comboBoxEncodingSettings.Location = new System.Drawing.Point(62, 196);
			this.comboBoxEncodingSettings.Name = "comboBoxEncodingSettings";
			this.comboBoxEncodingSettings.Size = new System.Drawing.Size(184, 21);
			this.comboBoxEncodingSettings.TabIndex = 4;
			this.comboBoxEncodingSettings.SelectedIndexChanged += new System.EventHandler(this.comboBoxEncodingSettings_SelectedIndexChanged);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 103);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(418, 23);
			this.progressBar.TabIndex = 16;
			this.progressBar.Visible = false;
			// 
			// labelProgress
			// 
			this.labelProgress.AutoSize = true;
			this.labelProgress.BackColor = System.Drawing.Color.Transparent;
			this.labelProgress.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelProgress.Location = new System.Drawing.Point(13, 81);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.Size = new System.Drawing.Size(57, 13);
			this.labelProgress.TabIndex = 17;
			this.labelProgress.Text = "Progress";
			this.labelProgress.Visible = false;
			// 
			// labelRemainingTime
			// 
			this.labelRemainingTime.AutoSize = true;
			this.labelRemainingTime.BackColor = System.Drawing.Color.Transparent;
			this.labelRemainingTime.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelRemainingTime.Location = new System.Drawing.Point(14, 144);
			this.labelRemainingTime.Name = "labelRemainingTime";
			this.labelRemainingTime.Size = new System.Drawing.Size(85, 13);
			this.labelRemainingTime.TabIndex = 19;
			this.labelRemainingTime.Text = "Remaining Time:";
			this.labelRemainingTime.Visible = false;
			// 
			// labelRemainingTimeValue
			// 
			this.labelRemainingTimeValue.AutoSize = true;
			this.labelRemainingTimeValue.BackColor = System.Drawing.Color.Transparent;
			this.labelRemainingTimeValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelRemainingTimeValue.Location = new System.Drawing.Point(106, 144);
			this.labelRemainingTimeValue.MaximumSize = new System.Drawing.Size(300, 13);
			this.labelRemainingTimeValue.MinimumSize = new System.Drawing.Size(300, 13);
			this.labelRemainingTimeValue.Name = "labelRemainingTimeValue";
			this.labelRemainingTimeValue.Size = new System.Drawing.Size(300, 13);
			this.labelRemainingTimeValue.TabIndex = 3;
			this.labelRemainingTimeValue.Visible = false;
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelTitle.Location = new System.Drawing.Point(14, 135);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(38, 13);
			this.labelTitle.TabIndex = 20;
			this.labelTitle.Text = "Name:";
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.textBoxTitle.Location = new System.Drawing.Point(62, 132);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(349, 21);
			this.textBoxTitle.TabIndex = 2;
			this.textBoxTitle.MaxLength = 123;
			// 
			// linkLabelExCustomize
			// 
			this.linkLabelExCustomize.AutoSize = true;
			this.linkLabelExCustomize.BackColor = System.Drawing.Color.Transparent;
			this.linkLabelExCustomize.Command = null;
			this.linkLabelExCustomize.Image = null;
			this.linkLabelExCustomize.LeftMargin = 2;
			this.linkLabelExCustomize.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabelExCustomize.Location = new System.Drawing.Point(62, 276);
			this.linkLabelExCustomize.Name = "linkLabelExCustomize";
			this.linkLabelExCustomize.Size = new System.Drawing.Size(72, 19);
			this.linkLabelExCustomize.TabIndex = 5;
			this.linkLabelExCustomize.TabStop = true;
			this.linkLabelExCustomize.Text = "Customize...";
			this.linkLabelExCustomize.Click += new System.EventHandler(this.linkLabelExCustomize_Click);
			// 
			// labelVideoDimensionsSummary
			// 
			this.labelVideoDimensionsSummary.AutoSize = true;
			this.labelVideoDimensionsSummary.BackColor = System.Drawing.Color.Transparent;
			this.labelVideoDimensionsSummary.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelVideoDimensionsSummary.Location = new System.Drawing.Point(138, 224);
			this.labelVideoDimensionsSummary.MaximumSize = new System.Drawing.Size(200, 50);
			this.labelVideoDimensionsSummary.MinimumSize = new System.Drawing.Size(200, 50);
			this.labelVideoDimensionsSummary.Name = "labelVideoDimensionsSummary";
			this.labelVideoDimensionsSummary.Size = new System.Drawing.Size(200, 50);
			this.labelVideoDimensionsSummary.TabIndex = 24;
			this.labelVideoDimensionsSummary.Text = "Fits inside 240x180\r\n256kb bit rate\r\nMono audio at 24kbps";
			// 
			// linkLabelExBatchEncoding
			// 
			this.linkLabelExBatchEncoding.AutoSize = true;
			this.linkLabelExBatchEncoding.BackColor = System.Drawing.Color.Transparent;
			this.linkLabelExBatchEncoding.Command = null;
			this.linkLabelExBatchEncoding.Image = null;
			this.linkLabelExBatchEncoding.LeftMargin = 25;
			this.linkLabelExBatchEncoding.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabelExBatchEncoding.Location = new System.Drawing.Point(299, 153);
			this.linkLabelExBatchEncoding.Margin = new System.Windows.Forms.Padding(0);
			this.linkLabelExBatchEncoding.Name = "linkLabelExBatchEncoding";
			this.linkLabelExBatchEncoding.Size = new System.Drawing.Size(122, 24);
			this.linkLabelExBatchEncoding.TabIndex = 3;
			this.linkLabelExBatchEncoding.TabStop = true;
			this.linkLabelExBatchEncoding.Text = "Batch encoding...";
			this.linkLabelExBatchEncoding.Click += new System.EventHandler(this.linkLabelExBatchEncoding_Click);
			// 
			// labelBatchVideoStatus
			// 
			this.labelBatchVideoStatus.AutoSize = true;
			this.labelBatchVideoStatus.BackColor = System.Drawing.Color.Transparent;
			this.labelBatchVideoStatus.Location = new System.Drawing.Point(14, UPPER_PROGRESS_LABEL_VERTICAL_POSITION);
			this.labelBatchVideoStatus.Name = "labelBatchVideoStatus";
			this.labelBatchVideoStatus.Size = new System.Drawing.Size(0, 13);
			this.labelBatchVideoStatus.MaximumSize = new System.Drawing.Size(418, 13);
			this.labelBatchVideoStatus.AutoEllipsis = true;
			this.labelBatchVideoStatus.TabIndex = 28;
			// 
			// linkLabelExBatchVideos
			// 
			this.linkLabelExBatchVideos.AutoSize = true;
			this.linkLabelExBatchVideos.BackColor = System.Drawing.Color.Transparent;
			this.linkLabelExBatchVideos.Command = null;
			this.linkLabelExBatchVideos.Image = null;
			this.linkLabelExBatchVideos.LeftMargin = 0;
			this.linkLabelExBatchVideos.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabelExBatchVideos.Location = new System.Drawing.Point(59, 131);
			this.linkLabelExBatchVideos.MaximumSize = new System.Drawing.Size(349, 21);
			this.linkLabelExBatchVideos.Name = "linkLabelExBatchVideos";
			this.linkLabelExBatchVideos.Size = new System.Drawing.Size(29, 21);
			this.linkLabelExBatchVideos.TabIndex = 2;
			this.linkLabelExBatchVideos.TabStop = true;
			this.linkLabelExBatchVideos.Visible = false;
			this.linkLabelExBatchVideos.Click += new System.EventHandler(this.linkLabelExBatchVideos_Click);
			// 
			// videoSizeIndicator
			// 
			this.videoSizeIndicator.AllowHitTest = true;
			this.videoSizeIndicator.BackColor = System.Drawing.Color.Transparent;
			this.videoSizeIndicator.BackgroundImage = ((System.Drawing.Image) (resources.GetObject("videoSizeIndicator.BackgroundImage")));
			this.videoSizeIndicator.ForeColor = System.Drawing.Color.Black;
			this.videoSizeIndicator.Location = new System.Drawing.Point(62, 223);
			this.videoSizeIndicator.Name = "videoSizeIndicator";
			this.videoSizeIndicator.Size = new System.Drawing.Size(69, 44);
			this.videoSizeIndicator.TabIndex = 25;
			this.videoSizeIndicator.TabStop = false;
			this.videoSizeIndicator.VideoHeight = 0;
			this.videoSizeIndicator.VideoWidth = 0;
			// 
			// PublishDialog
			// 
			this.ClientSize = new System.Drawing.Size(454, 348);
			this.Controls.Add(this.linkLabelExBatchVideos);
			this.Controls.Add(this.linkLabelExBatchEncoding);
			this.Controls.Add(this.videoSizeIndicator);
			this.Controls.Add(this.labelVideoDimensionsSummary);
			this.Controls.Add(this.linkLabelExCustomize);
			this.Controls.Add(this.textBoxTitle);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.comboBoxEncodingSettings);
			this.Controls.Add(this.labelQuality);
			this.Controls.Add(this.labelProperties);
			this.Controls.Add(this.zaldarenButtonBrowse);
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.labelPublish);
			this.Controls.Add(this.textBoxFolder);
			this.Controls.Add(this.labelProgress);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.labelRemainingTime);
			this.Controls.Add(this.labelRemainingTimeValue);
			this.Controls.Add(this.labelBatchVideoStatus);
			this.Name = "PublishDialog";
			this.Text = "Publish";
			this.Load += new System.EventHandler(this.PublishDialog_Load);
			this.Controls.SetChildIndex(this.labelBatchVideoStatus, 0);
			this.Controls.SetChildIndex(this.labelRemainingTimeValue, 0);
			this.Controls.SetChildIndex(this.labelRemainingTime, 0);
			this.Controls.SetChildIndex(this.progressBar, 0);
			this.Controls.SetChildIndex(this.labelProgress, 0);
			this.Controls.SetChildIndex(this.textBoxFolder, 0);
			this.Controls.SetChildIndex(this.labelPublish, 0);
			this.Controls.SetChildIndex(this.labelFolder, 0);
			this.Controls.SetChildIndex(this.zaldarenButtonBrowse, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.informationPanel, 0);
			this.Controls.SetChildIndex(this.labelProperties, 0);
			this.Controls.SetChildIndex(this.labelQuality, 0);
			this.Controls.SetChildIndex(this.comboBoxEncodingSettings, 0);
			this.Controls.SetChildIndex(this.labelTitle, 0);
			this.Controls.SetChildIndex(this.textBoxTitle, 0);
			this.Controls.SetChildIndex(this.linkLabelExCustomize, 0);
			this.Controls.SetChildIndex(this.labelVideoDimensionsSummary, 0);
			this.Controls.SetChildIndex(this.videoSizeIndicator, 0);
			this.Controls.SetChildIndex(this.linkLabelExBatchEncoding, 0);
			this.Controls.SetChildIndex(this.linkLabelExBatchVideos, 0);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.Label labelPublish;
		private System.Windows.Forms.TextBox textBoxFolder;
		private Zaldaren.Windows.Forms.ZaldarenButton zaldarenButtonBrowse;
		private System.Windows.Forms.Label labelProperties;
		private System.Windows.Forms.Label labelQuality;
		private System.Windows.Forms.ComboBox comboBoxEncodingSettings;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label labelProgress;
		private System.Windows.Forms.Label labelRemainingTime;
		private System.Windows.Forms.Label labelRemainingTimeValue;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.TextBox textBoxTitle;
		private Zaldaren.Windows.Forms.LinkLabelEx linkLabelExCustomize;
		private System.Windows.Forms.Label labelVideoDimensionsSummary;
		private VideoSizeIndicator videoSizeIndicator;
		private Zaldaren.Windows.Forms.LinkLabelEx linkLabelExBatchEncoding;
		private System.Windows.Forms.Label labelBatchVideoStatus;
		private Zaldaren.Windows.Forms.LinkLabelEx linkLabelExBatchVideos;
	}
}
