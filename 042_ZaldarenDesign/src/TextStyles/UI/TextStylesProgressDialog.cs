/*
 * Windows Forms progress dialog that runs a text styles operation. The constructor runs the
 * operation's initial work. When the form is shown, the progress work runs with this dialog passed
 * in, and then DialogResult OK closes it.
 */
using System;
namespace Zaldaren.Design.TextStyles.UI;

internal sealed class TextStylesProgressDialog : Zaldaren.Windows.Forms.ProgressDialog
{
    private readonly ITextStylesProgressOperation progressOperation;
    private System.ComponentModel.IContainer components;
    public TextStylesProgressDialog(ITextStylesProgressOperation progressOperation)
    {
        InitializeComponent();
        Text = Properties.Resources.ProcessingStyles;
        this.progressOperation = progressOperation;
        progressOperation.DoInitialWork();
    }
    protected override void OnShown(EventArgs e)
    {
        // The progress work runs synchronously inside OnShown, so it is asserted to be on the UI
        // thread.
        ThreadHelper.AssertOnUIThread();
        base.OnShown(e);
        progressOperation.DoProgressWork(this);
        DialogResult = System.Windows.Forms.DialogResult.OK;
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
        components = new System.ComponentModel.Container();
        Text = "TextStylesProgressDialog";
    }
}
