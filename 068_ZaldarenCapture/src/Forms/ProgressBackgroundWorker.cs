using Zaldaren.ComponentModel;
using Zaldaren.Threading;

namespace Zaldaren.Capture.Forms
{
    /// <summary>
    /// We create progress background using a custom background worker implementation
    /// which creates the thread as STA thread, so that the background work can
    /// perform Office functions that require that
    /// </summary>
    public sealed class ProgressBackgroundWorker : STABackgroundWorker, Threading.IProgress
    {
        /// <summary>
        /// Raised on whichever thread calls SetStatusMessage, normally the worker thread, so
        /// handlers must marshal to the UI themselves.
        /// </summary>
        public event StatusMessageEventHandler StatusMessageChanged;

        public event ProgressTypeChangedHandler ProgressTypeChanged;

        /// <summary>
        /// Updates the progress percentage in the background worker thread
        /// </summary>
        void Threading.IProgress.UpdateProgress(int progressPercentage)
        {
            System.ComponentModel.ProgressChangedEventArgs args = new System.ComponentModel.ProgressChangedEventArgs(progressPercentage, null);
            // Goes through the base class, so it reaches ProgressChanged only when
            // WorkerReportsProgress is true.
            base.OnProgressChanged(args);
        }

        /// <summary>
        /// Raises the StatusMessageChanged event
        /// </summary>
        /// <param name="statusMessage"></param>
        void Threading.IProgress.SetStatusMessage(string statusMessage)
        {
            StatusMessageChanged?.Invoke(this, new StatusMessageEventArgs(statusMessage));
        }

        /// <summary>
        /// returns if the operation was cancelled
        /// </summary>
        bool Threading.IProgress.Cancelled => base.CancellationPending;

        void Threading.IProgress.SetProgressType(ProgressType progressType)
        {
            ProgressTypeChanged?.Invoke(this, progressType);
        }

        /// <summary>
        /// The name is passed to the base class, which creates the STA thread.
        /// </summary>
        public ProgressBackgroundWorker() : base("STA Background Worker")
        {
        }
    }
}
