namespace Zaldaren.Capture.Controls.FlashbackPreviewControl
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class TrimmingHost
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer? components = null;
        private TrimmingPlayBar playbar;
        private System.Windows.Forms.Integration.ElementHost fbrPlayerHost;
        private ScreenRecordingPlayerWpf fbrPlayer;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrimmingHost));
            playbar = new Zaldaren.Capture.Controls.FlashbackPreviewControl.TrimmingPlayBar();
            this.fbrPlayerHost = new System.Windows.Forms.Integration.ElementHost();
            this.fbrPlayer = new Zaldaren.Capture.Controls.FlashbackPreviewControl.ScreenRecordingPlayerWpf();
            this.menuItemSaveToMp4 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveClipToMp4 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeperator = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemSaveToPngProjectSize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveToPngOriginalSize = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // playbar
            // 
            playbar.ActionData = null;
            playbar.CurrentTime = 0;
            resources.ApplyResources(this.playbar, "playbar");
            this.playbar.Name = "playbar";
            this.playbar.Paused = true;
            this.playbar.SupportsPlayback = true;
            this.playbar.TotalTime = 0;
            // 
            // menuItemSaveToMp4
            // 
            this.menuItemSaveToMp4.Name = "menuItemSaveToMp4";
            resources.ApplyResources(this.menuItemSaveToMp4, "menuItemSaveToMp4");
            this.menuItemSaveToMp4.Click += this.menuItemSaveToMp4_Click;
            // 
            // menuItemSaveClipToMp4
            // 
            this.menuItemSaveClipToMp4.Name = "menuItemSaveClipToMp4";
            resources.ApplyResources(this.menuItemSaveClipToMp4, "menuItemSaveClipToMp4");
            this.menuItemSaveClipToMp4.Click += this.menuItemSaveClipToMp4_Click;
            // 
            // menuItemSeperator
            // 
            this.menuItemSeperator.Name = "menuItemSeperator";
            resources.ApplyResources(this.menuItemSeperator, "menuItemSeperator");
            // 
            // fbrPlayer (ElementHost)
            // 
            this.fbrPlayerHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fbrPlayerHost.Location = new System.Drawing.Point(0, 0);
            this.fbrPlayerHost.Name = "fbrPlayer";
            this.fbrPlayerHost.Size = new System.Drawing.Size(432, 268);
            this.fbrPlayerHost.TabIndex = 2;
            this.fbrPlayerHost.BackColor = Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.WindowBottomPanelColor;

            this.fbrPlayerHost.Child = this.fbrPlayer;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSaveToMp4,
            this.menuItemSaveClipToMp4,
            this.menuItemSeperator,
            this.menuItemSaveToPngProjectSize,
            this.menuItemSaveToPngOriginalSize});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // menuItemSaveToPngProjectSize
            // 
            this.menuItemSaveToPngProjectSize.Name = "menuItemSaveToPngProjectSize";
            resources.ApplyResources(this.menuItemSaveToPngProjectSize, "menuItemSaveToPngProjectSize");
            this.menuItemSaveToPngProjectSize.Click += this.menuItemSaveToPngProjectSize_Click;
            // 
            // menuItemSaveToPngOriginalSize
            // 
            this.menuItemSaveToPngOriginalSize.Name = "menuItemSaveToPngOriginalSize";
            resources.ApplyResources(this.menuItemSaveToPngOriginalSize, "menuItemSaveToPngOriginalSize");
            this.menuItemSaveToPngOriginalSize.Click += this.menuItemSaveToPngOriginalSize_Click;
            // 
            // TrimmingHost
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.fbrPlayerHost);
            this.Controls.Add(this.playbar);
            this.Name = "TrimmingHost";
            resources.ApplyResources(this, "$this");
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private ToolStripMenuItem menuItemSaveToMp4;
        private ToolStripMenuItem menuItemSaveClipToMp4;
        private ToolStripMenuItem menuItemSaveToPngProjectSize;
        private ToolStripMenuItem menuItemSaveToPngOriginalSize;
        private ToolStripSeparator menuItemSeperator;
        private ContextMenuStrip contextMenu;
    }
}
