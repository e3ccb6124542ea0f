/*
 * Hosts the question bank manager control in a dialog whose only visible button closes it. The
 * dialog also closes itself when the control raises CloseRequested after opening a bank.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.QuestionBanks;

public sealed class QuestionBankManagerDialog : BaseDialogForm
{
    private System.ComponentModel.IContainer components;
    private QuestionBankManagerControl qbManagerControl = null;

    public QuestionBankManagerDialog()
    {
        InitializeComponent();

        okButton.Text = Zaldaren.Resources.Properties.Resources.CloseButtonText;
        cancelButton.Hide();

        // move okbutton where cancel was
        okButton.Location = cancelButton.Location;

        qbManagerControl.CloseRequested += new EventHandler(qbManagerControl_CloseRequested);

        // With the OK button as CancelButton, pressing Esc also closes the dialog through it.
        CancelButton = okButton;
    }

    private void qbManagerControl_CloseRequested(object? sender, EventArgs e)
    {
        Close();
    }

    public static bool ShowQuestionBankManagerDialog()
    {
        using (var dialog = new QuestionBankManagerDialog())
        {
            // True only when ShowDialog reports OK, so a close through CloseRequested returns
            // false.
            return dialog.ShowDialog() == DialogResult.OK;
        }
    }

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
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionBankManagerDialog));
        this.qbManagerControl = new QuestionBankManagerControl();
        this.bottomPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // bottomPanel
        // 
        resources.ApplyResources(this.bottomPanel, "bottomPanel");
        // 
        // cancelButton
        // 
        resources.ApplyResources(this.cancelButton, "cancelButton");
        // 
        // okButton
        // 
        resources.ApplyResources(this.okButton, "okButton");
        // 
        // learnMoreLabel
        // 
        resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
        // 
        // qbManagerControl
        // 
        resources.ApplyResources(this.qbManagerControl, "qbManagerControl");
        this.qbManagerControl.AllowHitTest = true;
        this.qbManagerControl.BackColor = System.Drawing.Color.Transparent;
        this.qbManagerControl.ForeColor = System.Drawing.Color.Black;
        this.qbManagerControl.Name = "qbManagerControl";
        // 
        // this
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.qbManagerControl);
        this.Name = "QuestionBankManagerDialog";
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.qbManagerControl, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
