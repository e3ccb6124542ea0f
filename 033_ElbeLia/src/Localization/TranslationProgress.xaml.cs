/*
 * Shows a modal progress dialog for a translation and takes progress reports from worker code
 * through Report, which updates a bound view model on the UI thread. The window refuses every
 * close until Close has been called; a user's close attempt becomes a cancel request raised
 * through DialogCanceled. A run-in-background button sets a flag that later Report calls with
 * CheckIfRunInBackground hand back to the caller.
 */
namespace ElbeLia.Localization
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using Zaldaren.Threading;
    using Zaldaren.Wpf.View;

    public sealed partial class TranslationProgress : DialogWindow, IDeterminateProgress, IIndeterminateProgress
    {
        private readonly TranslationProgressViewModel viewModel;

        private bool hasBeenActivatedOnce;

        private bool closingAllowed;

        private bool runningInBackground;

        /// <summary>
        /// Keeps Report from turning the cancel button back on once the user has asked to cancel.
        /// </summary>
        private bool cancelRequested;

        public string Message { get => this.viewModel.Text; set => this.viewModel.Text = value; }

        public string DialogTitle { get => this.viewModel.Title; set => this.viewModel.Title = value; }

        public bool IsCancelEnabled { get => this.viewModel.IsCancelEnabled; set => this.viewModel.IsCancelEnabled = value; }

        public bool IsRunnableInBackgroundEnabled { get => this.viewModel.IsRunnableInBackgroundEnabled; set => this.viewModel.IsRunnableInBackgroundEnabled = value; }

        public event EventHandler InitialActivated;

        public event EventHandler DialogCanceled;

        /// <summary>
        /// The flag is set before DialogResult because assigning DialogResult to a modally shown
        /// window closes it and runs OnClosing, which would otherwise cancel the close.
        /// </summary>
        public void Close(bool dialogResult = true)
        {
            this.closingAllowed = true;
            this.DialogResult = dialogResult;
        }

        public TranslationProgress()
        {
            // InitialActivated fires only on the first activation; hasBeenActivatedOnce makes
            // later activations do nothing.
            this.Activated += (sender, _) =>
                              {
                                  if (!this.hasBeenActivatedOnce)
                                  {
                                      this.InitialActivated?.Invoke(sender, EventArgs.Empty);
                                      this.hasBeenActivatedOnce = true;
                                  }
                              };
            this.viewModel = new TranslationProgressViewModel();
            this.DataContext = this.viewModel;
            this.InitializeComponent();
        }

        public void Report(ThreadedWaitDialogProgressData value)
        {
            // A background query only reads state: it writes the flag into the caller's object and
            // returns without touching the view model.
            if (value.CheckIfRunInBackground)
            {
                value.RunningInBackground = this.runningInBackground;
                return;
            }

            this.Dispatcher.Invoke(
                () =>
                {
                    if (value.ProgressText != null)
                    {
                        this.viewModel.Text = value.ProgressText;
                    }

                    if (value.WaitMessage != null)
                    {
                        this.viewModel.Title = value.WaitMessage;
                    }

                    // Cancel stays off while a cancel is pending or the work runs in the
                    // background, even when the report says the work is cancelable.
                    this.viewModel.IsCancelEnabled = value.IsCancelable && !this.cancelRequested && !this.runningInBackground;
                    this.viewModel.IsRunnableInBackgroundEnabled = value.IsRunnableInBackground && !this.runningInBackground;
                    this.viewModel.ProgressValue = value.CurrentStep;
                    // A non-positive step count falls back to 100, so step 30 with TotalSteps 0
                    // shows as 30 of 100.
                    this.viewModel.ProgressMaximum = value.TotalSteps > 0 ? value.TotalSteps : 100;
                });
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (this.closingAllowed)
            {
                return;
            }

            // A close not started by Close is refused. If cancel is available, the attempt becomes
            // a cancel request instead: the message changes and the button is disabled. Further
            // attempts then raise nothing until cancel is enabled again.
            e.Cancel = true;

            if (this.IsCancelEnabled)
            {
                this.viewModel.Text = Zaldaren.Wpf.Properties.Resources.CancellingDotDotDot;
                this.viewModel.IsCancelEnabled = false;
                this.cancelRequested = true;
                this.DialogCanceled?.Invoke(this, EventArgs.Empty);
            }
        }

        private void RunInBackground_OnClick(object sender, RoutedEventArgs e)
        {
            this.runningInBackground = true;
            this.IsCancelEnabled = false;
            this.IsRunnableInBackgroundEnabled = false;
            e.Handled = true;
        }
    }
}
