using Zaldaren.Windows.Forms.Metro;
namespace ElbeLia.Forms;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


partial class TeamSlidesPublishDialog
{
    private IContainer components;

    private MetroLabel progressLabel;
    private MetroProgressBar progressBar;
    private FlowLayoutPanel flowLayoutPanel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        progressLabel = new();
        progressBar = new();
        flowLayoutPanel = new();
        bottomPanel.SuspendLayout();
        flowLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // bottomPanel
        // 
        bottomPanel.Location = new(0, 87);
        // 
        // cancelButton
        // 
        cancelButton.DialogResult = DialogResult.None;
        // 
        // okButton
        // 
        okButton.Location = new(189, 18);
        okButton.Visible = false;
        // 
        // progressLabel
        // 
        progressLabel.AutoSize = true;
        progressLabel.Dock = DockStyle.Top;
        progressLabel.Location = new(12, 44);
        progressLabel.Margin = new(12, 0, 12, 12);
        progressLabel.MaximumSize = new(346, 0);
        progressLabel.Name = "progressLabel";
        progressLabel.Size = new(346, 17);
        progressLabel.TabIndex = 4;
        progressLabel.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // progressBar
        // 
        progressBar.Location = new(12, 12);
        progressBar.Margin = new(12);
        progressBar.Name = "progressBar";
        progressBar.Size = new(346, 20);
        progressBar.TabIndex = 5;
        // 
        // flowLayoutPanel
        // 
        flowLayoutPanel.AutoSize = true;
        flowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flowLayoutPanel.Controls.Add(progressBar);
        flowLayoutPanel.Controls.Add(progressLabel);
        flowLayoutPanel.Dock = DockStyle.Top;
        flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
        flowLayoutPanel.Location = new(0, 0);
        flowLayoutPanel.Name = "flowLayoutPanel";
        flowLayoutPanel.Size = new(370, 87);
        flowLayoutPanel.TabIndex = 6;
        // 
        // TeamSlidesPublishDialog
        // 
        AcceptButton = null;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        ClientSize = new(370, 156);
        Controls.Add(flowLayoutPanel);
        Name = "TeamSlidesPublishDialog";
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(flowLayoutPanel, 0);
        bottomPanel.ResumeLayout(false);
        flowLayoutPanel.ResumeLayout(false);
        flowLayoutPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
