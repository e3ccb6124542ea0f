using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

public class ProgressDialog : MetroForm, IProgress
{
    private MetroProgressBar progressBar;

    protected MetroProgressBar ProgressBar
    {
        get { return progressBar; }
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ProgressDialog()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
        progressBar = new MetroProgressBar();
        SuspendLayout();
        // 
        // progressBar
        // 
        resources.ApplyResources(progressBar, "progressBar");
        progressBar.Name = "progressBar";
        // 
        // ProgressDialog
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(progressBar);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.Name = "ProgressDialog";
        ResumeLayout(false);

    }
    #endregion

  
    public bool Cancelled { get; protected set; }

    public void Progress(object sender, ProgressEventArgs e)
    {
        // Invoke blocks the calling thread until the update has run on the UI thread, so updates
        // are applied in call order.
        if (this.InvokeRequired)
        {
            this.Invoke(new ProgressEventHandler(this.Progress), new object[] { sender, e });
            return;
        }

        if (e.IsSpecified(ProgressSpecified.Message))
        {
            Text = e.Message;
            // Forces a paint event
            user32.RedrawWindow(this.Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate | RedrawWindowFlag.NoErase | RedrawWindowFlag.UpdateNow | RedrawWindowFlag.Frame);
        }

        // if its a range then set the upper bound
        if (e.IsSpecified(ProgressSpecified.UpperBound))
        {
            this.progressBar.Maximum = e.UpperBound;
        }

        // if its a position then set the progress bar
        if (e.IsSpecified(ProgressSpecified.Current))
        {
            this.progressBar.Value = e.Current;
        }
        
        // Step is set on every call, so each StepBy update advances the bar by its own amount.
        if (e.IsSpecified(ProgressSpecified.StepBy))
        {
            progressBar.Step = e.StepBy;
            progressBar.PerformStep();
        }
        
        // Setting DialogResult closes the dialog when it is shown modally (Hide ends the progress).
        if (e.Operation == ProgressOperation.Hide)
            DialogResult = DialogResult.OK;
    }

    public void UpdateProgress(int progressPercentage)
    {
        // Only Current is flagged, so the bar keeps its existing Maximum and the value counts as a
        // percentage only if that Maximum is 100.
        Progress(this, new ProgressEventArgs(null, ProgressOperation.Progress, ProgressSpecified.Current, string.Empty, 100, progressPercentage));
    }

    public void SetStatusMessage(string statusMessage)
    {
        Progress(this, new ProgressEventArgs(null, ProgressOperation.Progress, ProgressSpecified.Message, statusMessage, 0, 0));
    }

    public void SetProgressType(ProgressType progressType) { }
}
