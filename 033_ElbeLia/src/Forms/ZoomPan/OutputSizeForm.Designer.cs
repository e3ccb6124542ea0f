namespace ElbeLia.Forms.ZoomPan;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Windows.Forms.Metro;

partial class OutputSizeForm
{
    private IContainer components;
    private MetroNumericUpDown spinButtonWidth;
    private MetroNumericUpDown spinButtonHeight;
    private MetroCheckBox checkBoxLock;
    private MetroLabel labelHeight;
    private MetroLabel labelWidth;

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
        ComponentResourceManager resources = new(typeof(OutputSizeForm));
        spinButtonWidth = new MetroNumericUpDown();
        spinButtonHeight = new MetroNumericUpDown();
        checkBoxLock = new MetroCheckBox();
        labelHeight = new MetroLabel();
        labelWidth = new MetroLabel();
        bottomPanel.SuspendLayout();
        ((ISupportInitialize)spinButtonWidth).BeginInit();
        ((ISupportInitialize)spinButtonHeight).BeginInit();
        SuspendLayout();
        //
        // bottomPanel
        //
        resources.ApplyResources(bottomPanel, "bottomPanel");
        //
        // cancelButton
        //
        resources.ApplyResources(cancelButton, "cancelButton");
        //
        // okButton
        //
        resources.ApplyResources(okButton, "okButton");
        //
        // learnMoreLabel
        //
        resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
        //
        // spinButtonWidth
        //
        resources.ApplyResources(spinButtonWidth, "spinButtonWidth");
        spinButtonWidth.BackColor = Color.FromArgb(232, 234, 236);
        spinButtonWidth.DecimalPlaces = 0;
        spinButtonWidth.Increment = 1d;
        spinButtonWidth.Indeterminate = false;
        spinButtonWidth.Maximum = 10000d;
        spinButtonWidth.Minimum = 0d;
        spinButtonWidth.Name = "spinButtonWidth";
        spinButtonWidth.Value = 0d;
        spinButtonWidth.ValueAsFloat = 0F;
        //
        // spinButtonHeight
        //
        resources.ApplyResources(spinButtonHeight, "spinButtonHeight");
        spinButtonHeight.BackColor = Color.FromArgb(232, 234, 236);
        spinButtonHeight.DecimalPlaces = 0;
        spinButtonHeight.Increment = 1d;
        spinButtonHeight.Indeterminate = false;
        spinButtonHeight.Maximum = 10000d;
        spinButtonHeight.Minimum = 0d;
        spinButtonHeight.Name = "spinButtonHeight";
        spinButtonHeight.Value = 0d;
        spinButtonHeight.ValueAsFloat = 0F;
        //
        // checkBoxLock
        //
        resources.ApplyResources(checkBoxLock, "checkBoxLock");
        checkBoxLock.Name = "checkBoxLock";
        checkBoxLock.WordWrap = false;
        //
        // labelHeight
        //
        resources.ApplyResources(labelHeight, "labelHeight");
        labelHeight.Name = "labelHeight";
        //
        // labelWidth
        //
        resources.ApplyResources(labelWidth, "labelWidth");
        labelWidth.Name = "labelWidth";
        //
        // OutputSizeForm
        //
        resources.ApplyResources(this, "$this");
        Controls.Add(checkBoxLock);
        Controls.Add(labelHeight);
        Controls.Add(labelWidth);
        Controls.Add(spinButtonHeight);
        Controls.Add(spinButtonWidth);
        Name = "OutputSizeForm";
        Controls.SetChildIndex(spinButtonWidth, 0);
        Controls.SetChildIndex(spinButtonHeight, 0);
        Controls.SetChildIndex(labelWidth, 0);
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(labelHeight, 0);
        Controls.SetChildIndex(checkBoxLock, 0);
        bottomPanel.ResumeLayout(false);
        ((ISupportInitialize)spinButtonWidth).EndInit();
        ((ISupportInitialize)spinButtonHeight).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
