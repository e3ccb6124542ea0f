/*
 * View model for a dialog that exports logs as a zip on the desktop, with progress reporting and
 * cancellation. Show resets progress and makes the dialog visible. ExportCommand runs the
 * exporter, which reports progress back through this object's IProgress<int> implementation. On
 * success it shows a tray notice and collapses the dialog. CancelCommand cancels the current token
 * and hides the dialog at once, and the resulting cancellation exception is swallowed. Other
 * errors are logged and shown in a message box, and the dialog stays open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles;
using Zaldaren.ThreeSixty.Design.Diagnostics.View;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Wpf;
using Serilog;

namespace Zaldaren.ThreeSixty.Design.Logging.ViewModel
{
    internal sealed class ExportLogsDialog : NotifyPropertyChangedSource, IExportLogsDialog, IProgress<int>
    {
        private const string LogZipFilename = "Zaldaren-Logs.zip";
        private Visibility visibility;
        private int progressValue;
        private bool progressVisible;
        /// <summary>
        /// Refers to the running export's token source, or null when no export is running; cleared
        /// only by the export that created it.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSource;
        private readonly ITrayNotifier trayNotifier;
        private readonly IDiagnosticLogExporter diagnosticLogExporter;
        private readonly IEnvironment environment;
        private readonly IWpfLinkMessageBox messageBox;
        private readonly ILogger logger;

        public Visibility Visibility
        {
            get => visibility;
            private set
            {
                if (visibility == value)
                {
                    return;
                }

                visibility = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand ExportCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand LearnMoreCommand { get; }

        public int ProgressValue
        {
            get => progressValue;
            private set
            {
                if (progressValue == value)
                {
                    return;
                }

                progressValue = value;
                NotifyPropertyChanged();
            }
        }

        public bool ProgressVisible
        {
            get => progressVisible;
            private set
            {
                if (progressVisible == value)
                {
                    return;
                }

                progressVisible = value;
                NotifyPropertyChanged();
            }
        }

        public string ZipFilename => LogZipFilename;

        public ExportLogsDialog(
            IDiagnosticLogExporter diagnosticLogExporter,
            IEnvironment environment,
            IWpfLinkMessageBox messageBox,
            ITrayNotifier trayNotifier,
            IInProductContent inProductContent,
            ILogger logger)
        {
            this.diagnosticLogExporter = diagnosticLogExporter;
            this.environment = environment;
            this.messageBox = messageBox;
            this.trayNotifier = trayNotifier;
            this.logger = logger;
            Visibility = Visibility.Collapsed;
            ExportCommand = new AsyncCommand(ExportLogsAsync);
            // Hides the dialog at once instead of waiting for the export to notice the
            // cancellation.
            CancelCommand = new Command(() =>
            {
                cancellationTokenSource?.Cancel();
                Visibility = Visibility.Collapsed;
            });
            LearnMoreCommand = new Command(() => inProductContent.OpenHelpLink(InProductContentId.ExportingLogs, null));
        }

        /// <summary>
        /// Resets progress so a reopened dialog does not show the previous run's bar.
        /// </summary>
        public void Show()
        {
            ProgressValue = 0;
            ProgressVisible = false;
            Visibility = Visibility.Visible;
        }

        private async System.Threading.Tasks.Task ExportLogsAsync()
        {
            var logFilename = LogZipFilename;
            ProgressVisible = true;
            // Kept in a local as well as the field, so this run disposes its own source even if
            // another run has replaced the field meanwhile.
            var tokenSource = new System.Threading.CancellationTokenSource();
            cancellationTokenSource = tokenSource;
            try
            {
                // The exporter may return a different name than the one requested, and the notice
                // uses the returned name. ConfigureAwait(true) resumes on the captured context, so
                // the property updates and the message box that follow run there.
                logFilename = await diagnosticLogExporter.ExportLogsAsync(
                        environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                        logFilename,
                        this, cancellationTokenSource.Token)
                    .ConfigureAwait(true);
                trayNotifier.Show(
                    string.Format(Properties.Resources.LogsHaveBeenSavedToDesktop, logFilename), true);
                Visibility = Visibility.Collapsed;
            }
            catch (OperationCanceledException)
            {
                //cancel operation
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error occurred while trying to export Zaldaren logs");
                messageBox.Show(Wpf.Properties.Resources.Landara,
                    Wpf.Properties.Resources.AnErrorOccurred,
                    Wpf.LinkMessageBoxButtons.Ok,
                    MessageBoxImage.Error);
            }
            finally
            {
                // Clears the field only if it still holds this run's source, so a later export's
                // token is not dropped by an earlier one finishing.
                if (cancellationTokenSource == tokenSource)
                {
                    cancellationTokenSource = null;
                }

                tokenSource.Dispose();
            }
        }

        /// <summary>
        /// Progress values go straight into ProgressValue; their range is whatever the exporter
        /// reports.
        /// </summary>
        void IProgress<int>.Report(int value)
        {
            ProgressValue = value;
        }
    }
}
