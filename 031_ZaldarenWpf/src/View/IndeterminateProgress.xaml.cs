/*
 * Shows a wait dialog whose message, title and cancel-button state live in a view model, and turns
 * a user close into an optional, confirmed cancellation. Progress values go through a
 * QueuedProgressReporter, which posts ApplyProgress to the window's dispatcher at background
 * priority. A close is refused unless Close was called first. A user close asks ConfirmCancel,
 * then tries to cancel the reporter, shows a cancelling message and raises DialogCanceled.
 * InitialActivated is raised on the first activation only.
 */
using Zaldaren.Threading;
using System;
using System.Windows;
using System.Windows.Automation.Peers;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// Interaction logic for IndeterminateProgress.xaml
    /// </summary>
    public sealed partial class IndeterminateProgress : DialogWindow, IIndeterminateProgress, IProgress<ThreadedWaitDialogProgressData>
    {
        readonly IndeterminateProgressViewModel viewModel;
        readonly QueuedProgressReporter progressReporter;
        bool hasBeenActivatedOnce;
        bool closingAllowed;
        bool isConfirmingCancel;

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
                // Reads the value back from the reporter instead of using the assigned value, so
                // the button shows whatever the reporter accepted.
                viewModel.IsCancelEnabled = progressReporter.IsCancellationEnabled;
            }
        }

        public Func<System.Windows.Window, bool> ConfirmCancel { get; set; }

        public event EventHandler InitialActivated;

        public event EventHandler DialogCanceled;

        /// <summary>
        /// Disposing the reporter first stops queued updates from overwriting the view after
        /// closing starts. The flag lets OnClosing pass the close through. While a confirmation is
        /// open, DialogResult is not set here; OnClosing sees the flag after the confirmation
        /// returns and lets the pending close proceed.
        /// </summary>
        public void Close(bool dialogResult = true)
        {
            progressReporter.Dispose();
            closingAllowed = true;

            if (isConfirmingCancel)
                return;

            DialogResult = dialogResult;
        }


        public IndeterminateProgress()
        {
            // Activated is raised on every activation; the flag limits InitialActivated to the
            // first.
            Activated += (sender, args) =>
            {
                if (hasBeenActivatedOnce == false)
                {
                    InitialActivated?.Invoke(sender, EventArgs.Empty);
                    hasBeenActivatedOnce = true;
                }
            };

            viewModel = new IndeterminateProgressViewModel();
            // The data context is set before InitializeComponent so bindings resolve against the
            // view model from the start.
            DataContext = viewModel;

            InitializeComponent();
            progressReporter = new QueuedProgressReporter(
                callback => Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, callback),
                ApplyProgress,
                false);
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

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base handler runs first, then this method decides whether to keep the window
            // open.
            base.OnClosing(e);

            if (closingAllowed)
                return;

            e.Cancel = true;

            // With cancellation disabled, or a confirmation already showing, the close is refused
            // without asking again.
            if (progressReporter.IsCancellationEnabled == false || isConfirmingCancel)
                return;

            var cancel = ConfirmCancelling();
            // Close may have been called while the confirmation was open; in that case the user's
            // close is allowed to finish.
            if (closingAllowed)
            {
                e.Cancel = false;
                return;
            }

            if (cancel && progressReporter.TryCancel())
            {
                viewModel.Text = Properties.Resources.CancellingDotDotDot;
                viewModel.IsCancelEnabled = false;
                AnnounceMessage();
                DialogCanceled?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With no ConfirmCancel set, a close counts as confirmed. The flag stays set for the
        /// duration of the callback, and the finally block clears it even if the callback throws.
        /// </summary>
        bool ConfirmCancelling()
        {
            if (ConfirmCancel is null)
                return true;

            isConfirmingCancel = true;
            try
            {
                return ConfirmCancel(this);
            }
            finally
            {
                isConfirmingCancel = false;
            }
        }

        void ApplyProgress(ThreadedWaitDialogProgressData value)
        {
            // The comparison is made before assigning, so the message is announced only when the
            // text actually changes.
            var messageChanged = viewModel.Text != value.ProgressText;

            viewModel.Text = value.ProgressText;
            viewModel.Title = value.WaitMessage;
            viewModel.IsCancelEnabled = progressReporter.IsCancellationEnabled;

            if (messageChanged)
                AnnounceMessage();
        }

        void AnnounceMessage()
        {
            // FromElement returns the existing automation peer or null, so a peer is created when
            // none exists yet; LiveRegionChanged tells screen readers to read the new text.
            var peer = UIElementAutomationPeer.FromElement(messageTextBlock)
                       ?? UIElementAutomationPeer.CreatePeerForElement(messageTextBlock);

            peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
        }
    }
}
