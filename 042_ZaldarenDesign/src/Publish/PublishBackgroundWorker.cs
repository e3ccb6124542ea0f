using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using Zaldaren.ComponentModel;
using Zaldaren.Player;
using Zaldaren.Progress;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Runs a player publish (a preview) of ContentProvider into the output folder on a background
    /// thread of its own. Cancelling it through its task state stops the writer; errors are added to
    /// the error list, and the completed callback runs when the work is done.
    /// </summary>
    public class PublishBackgroundWorker : STABackgroundWorker, IPlayerTaskState
    {
        private readonly IProject project;
        private readonly IProgressProvider<PublishProgressSectionId> progressProvider;
        private readonly IPlayerWriterFactory playerWriterFactory;
        private readonly string outputFolder;
        private readonly IList<string> errors;
        private readonly object userData;
        private readonly ManualResetEvent done = new ManualResetEvent(true);
        private volatile bool cancelled;

        public PublishBackgroundWorker(IProject project, IProgressProvider<PublishProgressSectionId> progressProvider,
            IPlayerWriterFactory playerWriterFactory, string outputFolder, IList<string> errors, object userData,
            RunWorkerCompletedEventHandler completedCallback)
            : base(nameof(PublishBackgroundWorker))
        {
            this.project = project;
            this.progressProvider = progressProvider;
            this.playerWriterFactory = playerWriterFactory;
            this.outputFolder = outputFolder;
            this.errors = errors;
            this.userData = userData;
            WorkerSupportsCancellation = true;
            if (completedCallback != null)
            {
                RunWorkerCompleted += completedCallback;
            }
        }

        /// <summary>The content to publish; the preview plays it once the work is done.</summary>
        public IPlayerContentProvider ContentProvider { get; set; }

        public PlayerParts Parts { get; set; }

        public PlayerWriterType PublishType { get; set; }

        /// <summary>The writer of the last run, once the work has started.</summary>
        public IPlayerWriter Writer { get; private set; }

        public bool Cancelled => cancelled;

        public void Cancel()
        {
            cancelled = true;
            if (IsBusy)
            {
                CancelAsync();
            }
        }

        /// <summary>Cancels and blocks until the running work has stopped.</summary>
        public void CancelAndWait()
        {
            Cancel();
            done.WaitOne();
        }

        public new void RunWorkerAsync()
        {
            done.Reset();
            base.RunWorkerAsync();
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            try
            {
                base.OnDoWork(e);
                var worker = new PublishWorker(project, PublishType, Parts, ContentProvider ?? project, this,
                    playerWriterFactory, new List<string>(), outputFolder)
                {
                    UserData = userData,
                    ProgressProvider = progressProvider
                };

                try
                {
                    worker.PerformPublish();
                }
                catch (Exception exception) when (!cancelled)
                {
                    errors.Add(exception.Message);
                    throw;
                }
                finally
                {
                    Writer = worker.Writer;
                }

                e.Result = errors;
                e.Cancel = cancelled;
            }
            finally
            {
                done.Set();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                done.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
