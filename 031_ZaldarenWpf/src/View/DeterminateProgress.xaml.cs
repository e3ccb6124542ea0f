/*
 * Dialog window that shows progress and a message for a running operation. Calls to Report are
 * queued by a QueuedProgressReporter, which applies them through ApplyProgress on the dispatcher
 * at background priority to the view model set as DataContext. When the user tries to close the
 * window, the close is turned into a cancellation request. Only Close(bool) lets the window
 * actually close. InitialActivated fires on the first activation only.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using Zaldaren.Threading;
using Zaldaren.Wpf.Properties;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// Interaction logic for DeterminateProgress.xaml
    /// </summary>
    public sealed partial class DeterminateProgress : DialogWindow, IDeterminateProgress
    {
        private readonly DeterminateProgressViewModel viewModel;
        private readonly QueuedProgressReporter progressReporter;
        private bool hasBeenActivatedOnce;
        private bool closingAllowed;

        public event EventHandler InitialActivated;
        public event EventHandler DialogCanceled;

        public string Message
        {
            get => viewModel.Text;
            set => viewModel.Text = value;
        }

        public string DialogTitle
        {
            get => viewModel.Title;
            set => viewModel.Title = value;
        }

        public bool IsCancelEnabled
        {
            get => progressReporter.IsCancellationEnabled;
            set
            {
                progressReporter.IsCancellationEnabled = value;
                // Reads the value back from the reporter, so the view model shows what the
                // reporter holds rather than the raw input.
                viewModel.IsCancelEnabled = progressReporter.IsCancellationEnabled;
            }
        }

        public void Close(bool dialogResult = true)
        {
            progressReporter.Dispose();
            // Must be set before DialogResult, because setting DialogResult closes the window, and
            // OnClosing would otherwise cancel that close.
            closingAllowed = true;
            DialogResult = dialogResult;
        }

        public DeterminateProgress()
        {
            Activated += (sender, args) =>
            {
                if (!hasBeenActivatedOnce)
                {
                    InitialActivated?.Invoke(sender, EventArgs.Empty);
                    hasBeenActivatedOnce = true;
                }
            };
            viewModel = new DeterminateProgressViewModel();
            DataContext = viewModel;
            InitializeComponent();

            progressReporter = new QueuedProgressReporter(
                callback => Dispatcher.BeginInvoke(DispatcherPriority.Background, callback),
                ApplyProgress,
                true);
        }

        public void Report(ThreadedWaitDialogProgressData value)
        {
            progressReporter.Report(value);
        }

        protected override void OnClosed(EventArgs e)
        {
            progressReporter.Dispose();
            base.OnClosed(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (closingAllowed) return;

            // Any close not started by Close(bool) is refused. If the reporter accepts the cancel,
            // the text switches to a cancelling message, the message is announced and the cancel
            // button is disabled.
            e.Cancel = true;
            if (progressReporter.TryCancel())
            {
                viewModel.Text = Properties.Resources.CancellingDotDotDot;
                AnnounceMessage();
                viewModel.IsCancelEnabled = false;
                DialogCanceled?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ApplyProgress(ThreadedWaitDialogProgressData value)
        {
            // Null fields keep the previous text and title.
            if (value.ProgressText != null)
                viewModel.Text = value.ProgressText;
            if (value.WaitMessage != null)
                viewModel.Title = value.WaitMessage;
            viewModel.IsCancelEnabled = progressReporter.IsCancellationEnabled;
            viewModel.ProgressValue = value.CurrentStep;
            // A TotalSteps of zero or less falls back to a maximum of 100, the same as the view
            // model's default.
            viewModel.ProgressMaximum = value.TotalSteps > 0 ? value.TotalSteps : 100;
            // Captured before the flag is cleared. The first report with CurrentStep above 0, say
            // 3 of 10, switches the bar to determinate and announces the message once; later
            // reports find the bar already determinate.
            var wasIndeterminate = value.CurrentStep > 0 && viewModel.IsIndeterminate;
            if (value.CurrentStep > 0)
                viewModel.IsIndeterminate = false;
            if (wasIndeterminate)
                AnnounceMessage();
        }

        private void AnnounceMessage()
        {
            // Reuses the element's automation peer if one exists and creates one otherwise, then
            // raises LiveRegionChanged so assistive technology reads the message again.
            var peer = UIElementAutomationPeer.FromElement(messageTextBlock) ??
                       UIElementAutomationPeer.CreatePeerForElement(messageTextBlock);
            peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
        }
    }
}
