using System.ComponentModel;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.ScreenRecording
{
    public sealed partial class ScreenRecordingMainPanel
    {
        private IContainer components = null;
        private ScreenRecordingsPanel screenRecordingPanel;
        private ProgressPanel progressPanel;
        private NoRecordingsPanel infoPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            screenRecordingPanel = new ScreenRecordingsPanel();
            progressPanel = new ProgressPanel();
            infoPanel = new NoRecordingsPanel();
            SuspendLayout();
            // 
            // screenRecordingPanel
            // 
            screenRecordingPanel.BackColor = System.Drawing.Color.Transparent;
            screenRecordingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            screenRecordingPanel.Name = "screenRecordingPanel";
            screenRecordingPanel.TabIndex = 1;
            // 
            // infoPanel
            // 
            infoPanel.BackColor = System.Drawing.Color.Transparent;
            infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            infoPanel.Name = "screenRecordingPanel";
            infoPanel.TabIndex = 1;
            // 
            // progressPanel
            // 
            progressPanel.BackColor = System.Drawing.Color.Transparent;
            progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            progressPanel.Name = "progressPanel";
            progressPanel.ShowProgress = true;
            progressPanel.TabIndex = 1;
            // 
            // ScreenRecordingMainPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Padding = new System.Windows.Forms.Padding(10);
            Controls.Add(progressPanel);
            Controls.Add(screenRecordingPanel);
            Controls.Add(infoPanel);
            Name = "ScreenRecordingMainPanel";
            ResumeLayout(false);
        }
    }
}
