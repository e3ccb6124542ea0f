/*
 * Runs an IBatchDownloader behind a modal progress dialog. The constructor subscribes to the
 * downloader's progress and completion events, shows the bar at 0 of 100 with the caption, fills
 * the labels and only then starts the download, so no early event is missed. Both event handlers
 * queue work through the JoinableTaskFactory and switch to the main thread before touching
 * controls. Once the downloader reports completion, the status becomes the DialogResult, which
 * closes the modal form. Until then, every close request asks the downloader to cancel and is
 * refused. Dispose unsubscribes both handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Autofac;
using IForm = Zaldaren.Model.IForm;
using IContainer = System.ComponentModel.IContainer;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class DownloadForm : ProgressDialog, IForm
{
    private const int DesiredWidth = 300;
    private const int DesiredHeightWithCountLabel = 155;
    private const int DesiredHeightWithoutCountLabel = 136;

    private const int MainLabelTopMargin = 9;
    private const int ProgressBarTopMargin = 7;
    private const int CountLabelTopMargin = 2;

    /// <summary>
    /// The height depends only on whether the downloader shows a count label: 155 with it, 136
    /// without, always 300 wide.
    /// </summary>
    private Size DesiredSize => downloader.ShowCountLabel ? new Size(DesiredWidth, DesiredHeightWithCountLabel) : new Size(DesiredWidth, DesiredHeightWithoutCountLabel);

    /// <summary>
    /// Set only on the main thread by the completion handler. It lets OnFormClosing allow the
    /// close, and makes both handlers drop any event that arrives afterwards.
    /// </summary>
    private bool completed;

    private readonly IBatchDownloader downloader;

    private readonly JoinableTaskFactory jtf;

    private IContainer? components;

    private MetroLabel? mainLabel;

    private MetroLabel? countLabel;

    public DownloadForm(IBatchDownloader downloader)
    {
        ThreadHelper.AssertOnUIThread();
        this.downloader = downloader;
        jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
        InitializeComponent();
        this.UpdateDefaultStartPositionIfHighDpi();
        countLabel!.Visible = downloader.ShowCountLabel;
        downloader.Progressed += OnDownloadProgressed;
        downloader.Completed += OnDownloadCompleted;
        // The upper bound is fixed at 100, so each progress event's value is shown as the current
        // position against 100.
        Progress(this, new ProgressEventArgs(this, ProgressOperation.Show, ProgressSpecified.Message | ProgressSpecified.Current | ProgressSpecified.UpperBound, downloader.CaptionText, 100, 0));
        SetLabelText();
        downloader.Start();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            downloader.Progressed -= OnDownloadProgressed;
            downloader.Completed -= OnDownloadCompleted;
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);
        if (completed)
        {
            return;
        }

        downloader.Cancel();
        // completed is false here, so the close is always refused. The form closes only after the
        // downloader reports completion, for example a cancel, and the completion handler sets
        // DialogResult.
        e.Cancel = !completed;
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        base.OnKeyUp(e);
        if (e.KeyCode == Keys.Escape)
        {
            Close();
        }
    }

    private void OnDownloadProgressed(object? sender, EventArgs<int> args)
    {
        jtf.RunAsync(async () =>
        {
            await jtf.SwitchToMainThreadAsync();

            // A posted callback may run after completion or disposal; touching controls then is
            // skipped.
            if (completed || IsDisposed || Disposing)
            {
                return;
            }

            try
            {
                SetLabelText();
                Progress(this, new ProgressEventArgs(this, ProgressOperation.Progress, ProgressSpecified.Current, null, 0, args.Value));
            }
            catch (ObjectDisposedException)
            {
            }
        }).Forget();
    }

    private void OnDownloadCompleted(object? sender, EventArgs<DownloadResultStatus> args)
    {
        jtf.RunAsync(async () =>
        {
            await jtf.SwitchToMainThreadAsync();

            if (completed || IsDisposed || Disposing)
            {
                return;
            }

            try
            {
                var dialogResult = args.Value switch
                {
                    DownloadResultStatus.Succeeded => DialogResult.OK,
                    DownloadResultStatus.Canceled => DialogResult.Cancel,
                    DownloadResultStatus.Failed => DialogResult.No,
                    _ => throw new ArgumentOutOfRangeException()
                };
                // Set before DialogResult, because assigning DialogResult starts the close, and
                // OnFormClosing must already see completed as true to let it through.
                completed = true;
                DialogResult = dialogResult;
            }
            catch (ObjectDisposedException)
            {
            }
        }).Forget();
    }

    private void SetLabelText()
    {
        ThreadHelper.AssertOnUIThread();
        mainLabel!.Text = downloader.MainLabelText;
        countLabel!.Text = downloader.CountLabelText;
    }

    /// <summary>
    /// The main label spans the progress bar's width, 9 pixels from the top. The bar is moved 7
    /// pixels below the label, and the count label sits 2 pixels below the bar.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        SuspendLayout();
        Size = DesiredSize;

        mainLabel = new MetroLabel
        {
            AutoEllipsis = true,
        };
        mainLabel.Bounds = Rectangle.FromLTRB(ProgressBar.Bounds.Left, MainLabelTopMargin, ProgressBar.Bounds.Right, MainLabelTopMargin + mainLabel.Height);
        mainLabel.TextAlign = ContentAlignment.MiddleCenter;

        ProgressBar.Location = new Point(ProgressBar.Location.X, mainLabel.Bottom + ProgressBarTopMargin);

        countLabel = new MetroLabel();
        countLabel.Bounds = Rectangle.FromLTRB(ProgressBar.Bounds.Left, ProgressBar.Bounds.Bottom + CountLabelTopMargin, ProgressBar.Bounds.Right, ProgressBar.Bounds.Bottom + CountLabelTopMargin + countLabel.Height);
        countLabel.TextAlign = ContentAlignment.MiddleCenter;
        countLabel.ForeColor = ColorTable.TemplateDownloadCountLabelTextColor;

        Controls.Add(mainLabel);
        Controls.Add(countLabel);
        ResumeLayout(false);
    }

    /// <summary>
    /// Explicit IForm implementation that forwards to the Form's own modal ShowDialog.
    /// </summary>
    DialogResult IForm.ShowDialog(IWin32Window owner) => ShowDialog(owner);
}
