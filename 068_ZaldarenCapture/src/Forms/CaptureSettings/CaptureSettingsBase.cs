/*
 * Base settings dialog whose layout comes from resources; on load it shows the learn-more label
 * and places OK and Cancel near the right edge.
 */
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Capture.Forms.CaptureSettings;

public class CaptureSettingsBase : BaseDialogForm
{
    public CaptureSettingsBase()
    {
        InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        learnMoreLabel.Visible = true;

        // OK sits 81 pixels left of Cancel (174 minus 93).
        okButton.Left = this.Width - 174;
        cancelButton.Left = this.Width - 93;
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(CaptureSettingsBase));
        bottomPanel.SuspendLayout();
        SuspendLayout();
        resources.ApplyResources(bottomPanel, "bottomPanel");
        resources.ApplyResources(cancelButton, "cancelButton");
        resources.ApplyResources(okButton, "okButton");
        resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
        resources.ApplyResources(this, "$this");
        Name = "CaptureSettingsBase";
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
