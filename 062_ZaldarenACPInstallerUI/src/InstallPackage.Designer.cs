namespace Zaldaren.ACP.Installer.UI
{
	partial class InstallPackage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zaldaren.ACP.Installer.UI.InstallPackage));
            this.panelSuccess = new Zaldaren.Windows.Forms.PanelEx();
            this.labelVersion = new Zaldaren.Windows.Forms.LabelEx();
            this.linkLabelPublisher = new Zaldaren.Windows.Forms.LinkLabelEx();
            this.learnMoreLabel = new Zaldaren.Windows.Forms.Metro.MetroLearnMoreLabel();
            this.labelDescription = new Zaldaren.Windows.Forms.LabelEx();
            this.pictureBoxThumb = new Zaldaren.ACP.Package.UI.PackageThumbnailBox();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelTitle = new Zaldaren.Windows.Forms.LabelEx();
            this.buttonCancel = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.buttonInstall = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.panelFailure = new Zaldaren.Windows.Forms.PanelEx();
            this.labelError = new Zaldaren.Windows.Forms.LabelEx();
            this.textBoxErrors = new Zaldaren.Windows.Forms.Spelling.TextBoxEx();
            this.buttonInvalidOK = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.panelNoFile = new Zaldaren.Windows.Forms.PanelEx();
            this.linkLabelBrowse = new Zaldaren.Windows.Forms.LinkLabelEx();
            this.buttonNoFileOK = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.panelSuccess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.panelFailure.SuspendLayout();
            this.panelNoFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSuccess
            // 
            this.panelSuccess.BackColor = System.Drawing.Color.Transparent;
            this.panelSuccess.Controls.Add(this.labelVersion);
            this.panelSuccess.Controls.Add(this.linkLabelPublisher);
            this.panelSuccess.Controls.Add(this.learnMoreLabel);
            this.panelSuccess.Controls.Add(this.labelDescription);
            this.panelSuccess.Controls.Add(this.pictureBoxThumb);
            this.panelSuccess.Controls.Add(this.pictureBoxIcon);
            this.panelSuccess.Controls.Add(this.labelTitle);
            this.panelSuccess.Controls.Add(this.buttonCancel);
            this.panelSuccess.Controls.Add(this.buttonInstall);
            this.panelSuccess.Location = new System.Drawing.Point(1, 2);
            this.panelSuccess.Name = "panelSuccess";
            this.panelSuccess.Size = new System.Drawing.Size(458, 443);
            this.panelSuccess.TabIndex = 0;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Location = new System.Drawing.Point(6, 323);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(47, 13);
            this.labelVersion.TabIndex = 8;
            this.labelVersion.Text = "labelEx1";
            // 
            // linkLabelPublisher
            // 
            this.linkLabelPublisher.ActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
            this.linkLabelPublisher.AutoSize = true;
            this.linkLabelPublisher.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelPublisher.DisabledColor = System.Drawing.SystemColors.GrayText;
            this.linkLabelPublisher.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
            this.linkLabelPublisher.Image = null;
            this.linkLabelPublisher.LeftMargin = 0;
            this.linkLabelPublisher.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelPublisher.Location = new System.Drawing.Point(112, 318);
            this.linkLabelPublisher.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.linkLabelPublisher.Name = "linkLabelPublisher";
            this.linkLabelPublisher.Size = new System.Drawing.Size(73, 24);
            this.linkLabelPublisher.TabIndex = 7;
            this.linkLabelPublisher.Text = "linkLabelEx1";
            this.linkLabelPublisher.Click += new System.EventHandler(this.linkLabelPublisher_Click);
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.learnMoreLabel.Location = new System.Drawing.Point(6, 413);
            this.learnMoreLabel.Name = "learnMoreLabel";
            this.learnMoreLabel.Size = new System.Drawing.Size(115, 24);
            this.learnMoreLabel.TabIndex = 6;
            this.learnMoreLabel.Text = "learnMoreLabel1";
            // 
            // labelDescription
            // 
            this.labelDescription.BackColor = System.Drawing.Color.Transparent;
            this.labelDescription.Location = new System.Drawing.Point(6, 344);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(449, 66);
            this.labelDescription.TabIndex = 5;
            this.labelDescription.Text = "labelEx1";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBoxThumb
            // 
            this.pictureBoxThumb.Location = new System.Drawing.Point(60, 52);
            this.pictureBoxThumb.Name = "pictureBoxThumb";
            this.pictureBoxThumb.Size = new System.Drawing.Size(339, 254);
            this.pictureBoxThumb.TabIndex = 4;
            this.pictureBoxThumb.Thumbnail = null;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(6, 10);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(39, 34);
            this.pictureBoxIcon.TabIndex = 3;
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(51, 18);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(87, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "labelTitle";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.White;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(390, 413);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(62, 24);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonInstall
            // 
            this.buttonInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonInstall.BackColor = System.Drawing.Color.White;
            this.buttonInstall.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonInstall.Location = new System.Drawing.Point(322, 413);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(62, 24);
            this.buttonInstall.TabIndex = 0;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // panelFailure
            // 
            this.panelFailure.BackColor = System.Drawing.Color.Transparent;
            this.panelFailure.Controls.Add(this.labelError);
            this.panelFailure.Controls.Add(this.textBoxErrors);
            this.panelFailure.Controls.Add(this.buttonInvalidOK);
            this.panelFailure.Location = new System.Drawing.Point(1, 454);
            this.panelFailure.Name = "panelFailure";
            this.panelFailure.Size = new System.Drawing.Size(458, 443);
            this.panelFailure.TabIndex = 1;
            // 
            // labelError
            // 
            this.labelError.BackColor = System.Drawing.Color.Transparent;
            this.labelError.Location = new System.Drawing.Point(3, 7);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(452, 32);
            this.labelError.TabIndex = 2;
            this.labelError.Text = "The file contains the following errors:";
            // 
            // textBoxErrors
            // 
            this.textBoxErrors.AutoWordSelection = true;
            this.textBoxErrors.BackColor = System.Drawing.Color.White;
            this.textBoxErrors.Location = new System.Drawing.Point(3, 42);
            this.textBoxErrors.Name = "textBoxErrors";
            this.textBoxErrors.ReadOnly = true;
            this.textBoxErrors.Size = new System.Drawing.Size(452, 368);
            this.textBoxErrors.TabIndex = 1;
            this.textBoxErrors.Text = "";
            // 
            // buttonInvalidOK
            // 
            this.buttonInvalidOK.BackColor = System.Drawing.Color.White;
            this.buttonInvalidOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonInvalidOK.Location = new System.Drawing.Point(193, 416);
            this.buttonInvalidOK.Name = "buttonInvalidOK";
            this.buttonInvalidOK.Size = new System.Drawing.Size(75, 24);
            this.buttonInvalidOK.TabIndex = 0;
            this.buttonInvalidOK.Text = "OK";
            this.buttonInvalidOK.UseVisualStyleBackColor = true;
            this.buttonInvalidOK.Click += new System.EventHandler(this.buttonInvalidOK_Click);
            // 
            // panelNoFile
            // 
            this.panelNoFile.AllowDrop = true;
            this.panelNoFile.BackColor = System.Drawing.Color.Transparent;
            this.panelNoFile.Controls.Add(this.linkLabelBrowse);
            this.panelNoFile.Controls.Add(this.buttonNoFileOK);
            this.panelNoFile.Location = new System.Drawing.Point(465, 2);
            this.panelNoFile.Name = "panelNoFile";
            this.panelNoFile.Size = new System.Drawing.Size(458, 443);
            this.panelNoFile.TabIndex = 2;
            this.panelNoFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelNoFile_DragDrop);
            this.panelNoFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelNoFile_DragEnter);
            // 
            // linkLabelBrowse
            // 
            this.linkLabelBrowse.ActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
            this.linkLabelBrowse.AutoSize = true;
            this.linkLabelBrowse.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelBrowse.DisabledColor = System.Drawing.SystemColors.GrayText;
            this.linkLabelBrowse.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
            this.linkLabelBrowse.Image = null;
            this.linkLabelBrowse.LeftMargin = 0;
            this.linkLabelBrowse.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelBrowse.Location = new System.Drawing.Point(107, 209);
            this.linkLabelBrowse.Name = "linkLabelBrowse";
            this.linkLabelBrowse.Size = new System.Drawing.Size(254, 24);
            this.linkLabelBrowse.TabIndex = 1;
            this.linkLabelBrowse.Text = "Drag and drop a package or click here to browse...";
            this.linkLabelBrowse.MouseClick += new System.Windows.Forms.MouseEventHandler(this.linkLabelBrowse_MouseClick);
            // 
            // buttonNoFileOK
            // 
            this.buttonNoFileOK.BackColor = System.Drawing.Color.White;
            this.buttonNoFileOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonNoFileOK.Location = new System.Drawing.Point(193, 416);
            this.buttonNoFileOK.Name = "buttonNoFileOK";
            this.buttonNoFileOK.Size = new System.Drawing.Size(75, 24);
            this.buttonNoFileOK.TabIndex = 0;
            this.buttonNoFileOK.Text = "OK";
            this.buttonNoFileOK.UseVisualStyleBackColor = true;
            this.buttonNoFileOK.Click += new System.EventHandler(this.buttonNoFileOK_Click);
            // 
            // InstallPackage
            // 
            this.ClientSize = new System.Drawing.Size(1050, 948);
            this.Controls.Add(this.panelNoFile);
            this.Controls.Add(this.panelFailure);
            this.Controls.Add(this.panelSuccess);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "InstallPackage";
            this.ShowInTaskbar = true;
            this.Text = "Zaldaren Community Package Installer";
            this.panelSuccess.ResumeLayout(false);
            this.panelSuccess.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.panelFailure.ResumeLayout(false);
            this.panelNoFile.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        #endregion

        private Zaldaren.Windows.Forms.PanelEx panelSuccess;
        private Zaldaren.Windows.Forms.PanelEx panelFailure;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonCancel;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonInstall;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonInvalidOK;
        private Zaldaren.Windows.Forms.LabelEx labelTitle;
        private Zaldaren.Windows.Forms.LabelEx labelDescription;
        private Zaldaren.ACP.Package.UI.PackageThumbnailBox pictureBoxThumb;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private Zaldaren.Windows.Forms.Spelling.TextBoxEx textBoxErrors;
        private Zaldaren.Windows.Forms.LabelEx labelError;
        private Zaldaren.Windows.Forms.Metro.MetroLearnMoreLabel learnMoreLabel;
        private Zaldaren.Windows.Forms.LinkLabelEx linkLabelPublisher;
        private Zaldaren.Windows.Forms.LabelEx labelVersion;
        private Zaldaren.Windows.Forms.PanelEx panelNoFile;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonNoFileOK;
        private Zaldaren.Windows.Forms.LinkLabelEx linkLabelBrowse;
    }
}
