/*
 * Runs an export on a background worker while a modal progress dialog is on screen, then hands the
 * outcome to a callback. The dialog is also the progress sink passed to exportFunc. The worker
 * starts only from the dialog's Shown event. The completion handler hides the dialog, which ends
 * the blocking ShowDialog call so both objects can be disposed.
 */
using Zaldaren.ComponentModel;
using Zaldaren.Globalization.Internal.UI;
using Zaldaren.Threading;
using System;
using System.Windows.Forms;

namespace Zaldaren.Globalization.Internal
{
    /// <summary>
    /// Outcome of one export run, handed unchanged to the after-export callback.
    /// </summary>
    internal sealed class ExportBackgroundTaskResult
    {
        public bool Success { get; }
		public string LastError { get; }

        public ExportBackgroundTaskResult(bool success, string lastError)
        {
            Success = success;
            LastError = lastError;
        }
    }

    internal static class ExportBackgroundWorkerFactory
    {
        public static void Export(
            IWin32Window parentWindow,
            TranslationType translationType,
            Func<ITickableProgress, ExportBackgroundTaskResult> exportFunc,
            Action<ExportBackgroundTaskResult> afterExportAction
            )
        {
            var progressDialog = new ExportProgressDialog();

            var backgroundWorker = new STABackgroundWorker("Translation Export");

            backgroundWorker.DoWork += (sender, args) =>
            {
                args.Result = 
                    exportFunc(progressDialog);
            };

            backgroundWorker.AfterAllWorkCompleted += (sender, args) =>
            {
                progressDialog.Hide();
                // The as cast yields null if the worker's result is not an
                // ExportBackgroundTaskResult, so afterExportAction can receive null.
                afterExportAction(args.Result as ExportBackgroundTaskResult);
            };

            progressDialog.Shown += (sender, args) =>
            {
                // Starting here rather than before ShowDialog guarantees the dialog exists and is
                // visible before exportFunc begins reporting progress to it.
                backgroundWorker.RunWorkerAsync();
            };

            progressDialog.ShowDialog(parentWindow);

            progressDialog.Dispose();
            ((object)backgroundWorker as IDisposable)?.Dispose();
        }
    }
}
