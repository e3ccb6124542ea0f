/*
 * Runs a caller-supplied operation on an STABackgroundWorker while a modal dialog shows a
 * description, an optional progress bar and a Cancel button. ShowCancelDialog fills the private
 * fields and calls ShowDialog. OnLoad then starts the worker with the stored argument and passes
 * this dialog to the operation as its sender. When the worker completes, its handler records any
 * error and sets DialogResult to OK, which closes the dialog. Pressing Cancel instead closes it
 * with Cancel, and OnClosing requests cancellation and disposes the worker.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

public sealed class CancelDialog : BaseForm
{
    DoWorkEventHandler _longrunningoperation;
    STABackgroundWorker _worker;
    object _argument;

    public Exception Error { get; private set; }

    public static bool ShowCancelDialog(IWin32Window owner, string title,
                                        string description,
                                        DoWorkEventHandler longRunningOperation,
                                        object argument = null)
    {
        return ShowCancelDialog(owner, title, description, false, longRunningOperation, argument);
    }

    /// <summary>
    /// Returns false when the dialog closed with Cancel and true when it closed any other way,
    /// including after the operation threw.
    /// </summary>
    public static bool ShowCancelDialog(IWin32Window owner, string title,
                                        string description,
                                        bool showProgress,
                                        DoWorkEventHandler longRunningOperation,
                                        object argument = null)
    {
        using (CancelDialog dlg = new CancelDialog())
        {
            dlg.Text = string.IsNullOrEmpty(title) ? " " : title;
            dlg.labelDescription.Text = description;
            dlg._longrunningoperation = longRunningOperation;
            dlg._argument = argument;
            dlg.UpdateDefaultStartPositionIfHighDpi();
            if (showProgress)
            {
                dlg.progressBar.Show();
                Padding padding = dlg.Padding;
                // Moves the top padding to 4 pixels below the progress bar, then stretches the
                // label down to 8 pixels above the Cancel button.
                padding.Top = dlg.progressBar.Bottom + 4;
                dlg.Padding = padding;
                dlg.labelDescription.Height = dlg.buttonCancel.Top - (dlg.labelDescription.Top + 8);
                // Both controls are centered using the progress bar's width; a 400-pixel client
                // area and a 300-pixel bar give each a Left of 50.
                dlg.progressBar.Left = (dlg.ClientSize.Width - dlg.progressBar.Width) / 2;
                dlg.labelDescription.Left = (dlg.ClientSize.Width - dlg.progressBar.Width) / 2;
            }

            if (dlg.ShowDialog(owner) == DialogResult.Cancel)
            {
                dlg.CancelAsync();
                return false;
            }
        }

        return true;
    }

    public void SetProgress(int progress)
    {
        // The operation runs on the worker thread, so calls from it are re-posted to the UI thread
        // with BeginInvoke and return without waiting.
        if (progressBar.InvokeRequired)
        {
            progressBar.BeginInvoke(new MethodInvoker(() => { SetProgress(progress); }));
            return;
        }

        // constrain
        progress = MathEx.Constrain(progress, progressBar.Minimum, progressBar.Maximum);
        progressBar.Value = progress;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        _worker = new STABackgroundWorker("STA Background Worker");
        _worker.WorkerSupportsCancellation = true;
        // Setting DialogResult here closes the modal dialog once the operation ends, whether it
        // finished, threw or stopped on cancellation.
        _worker.RunWorkerCompleted += (s, a) =>
        {
            Error = a.Error;
            DialogResult = DialogResult.OK;
        };
        _worker.DoWork += (s, a) => { _longrunningoperation(this, a); };
        _worker.RunWorkerAsync(_argument);
    }

    void CancelAsync()
    {
        if (_worker != null)
            _worker.CancelAsync();
    }

    void DisposeWorker()
    {
        if (_worker != null)
        {
            _worker.Dispose();
            _worker = null;
        }
    }

    CancelDialog()
    {
        InitializeComponent();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        // Cancellation is requested only when no handler vetoed the close and the result is
        // Cancel; the worker is disposed on every close.
        if (!e.Cancel && DialogResult == DialogResult.Cancel)
            CancelAsync();
        DisposeWorker();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Designer Code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private MetroButton buttonCancel;
    private MetroLabel labelDescription;
    private MetroProgressBar progressBar;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelDialog));
        this.buttonCancel = new MetroButton();
        this.labelDescription = new MetroLabel();
        this.progressBar = new MetroProgressBar();
        this.SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.DialogResult = DialogResult.Cancel;
        this.buttonCancel.Name = "buttonCancel";
        // 
        // labelDescription
        // 
        resources.ApplyResources(this.labelDescription, "labelDescription");
        this.labelDescription.Name = "labelDescription";
        // 
        // progressBar
        // 
        resources.ApplyResources(this.progressBar, "progressBar");
        this.progressBar.Name = "progressBar";
        // 
        // CancelDialog
        // 
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.buttonCancel;
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.progressBar);
        this.Controls.Add(this.labelDescription);
        this.Name = "CancelDialog";
        this.ResumeLayout(false);

    }

    #endregion
}
