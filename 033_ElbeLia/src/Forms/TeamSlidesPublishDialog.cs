/*
 * Shows publishing progress from a Progress<Tuple<int, string>> as a bar percentage and a message,
 * and turns the Cancel button and the window's close button into a request on the shared
 * CancellationTokenSource. ShowDialogAsyncAndForget returns at once and leaves the modal loop to
 * run later on the form's thread.
 */
using ElbeLia.TeamSlides;
using Zaldaren.Windows.Forms;
namespace ElbeLia.Forms;

using System;
using System.Windows.Forms;

using Properties;



internal sealed partial class TeamSlidesPublishDialog : BaseDialogForm, ITeamSlidesPublishDialog
{
    private readonly System.Threading.CancellationTokenSource cancellationTokenSource;

    public TeamSlidesPublishDialog(Progress<Tuple<int, string>> progress, System.Threading.CancellationTokenSource cancellationTokenSource)
    {
        this.cancellationTokenSource = cancellationTokenSource;
        InitializeComponent();
        Text = Resources.PublishingTeamSlides;
        progress.ProgressChanged += (sender, tuple) =>
                                    {
                                        // A report with a lower percentage than the bar shows is
                                        // dropped along with its message, so a late report cannot
                                        // move the bar back: at 40, a report of (30, "x") changes
                                        // nothing.
                                        if (tuple.Item1 < progressBar.Value)
                                        {
                                            return;
                                        }
                                        progressBar.Value = tuple.Item1;

                                        //If progress is reported after cancellation is requested then the percentage is updated but we shouldn't switch back to any other messaging besides Cancelling...
                                        if (cancellationTokenSource.IsCancellationRequested)
                                        {
                                            return;
                                        }

                                        progressLabel.Text = tuple.Item2;
                                    };

        cancelButton.Click += (sender, args) => Cancel();
    }

    public void ShowDialogAsyncAndForget(IWin32Window owner)
    {
        ForceCreateControl();

        // BeginInvoke needs a window handle, which ForceCreateControl makes sure exists.
        // ShowDialog is posted to the message queue, so this call does not wait for the dialog to
        // close.
        BeginInvoke(new MethodInvoker(() => ShowDialog(owner)));
    }

    protected override void HandleCloseButton() => Cancel();

    private void Cancel()
    {
        // This only requests cancellation and does not close the dialog. Progress reports after
        // this point still move the bar but leave this label alone.
        cancellationTokenSource.Cancel();
        progressLabel.Text = Resources.Canceling;
    }

    private void ForceCreateControl()
    {
        // Reading Handle creates the window handle if it does not exist yet.
        if (Handle == IntPtr.Zero)
        {
            throw new InvalidOperationException("Unable to create form's handle!");
        }
    }
}
