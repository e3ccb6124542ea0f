/*
 * Runs one recording import job at a time on a ProgressBackgroundWorker and exposes its progress
 * through IProgress. A worker is created for each job and disposed when the job completes; while
 * it exists, further start requests are ignored. The first 20% of the progress range belongs to
 * recording-context initialization and the rest to the worker's own reports. The completion
 * callback is marshalled onto the main form's thread and receives the job's AsyncCompleteContext.
 * Access to the worker field is serialized with lock(this).
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.ComponentModel;
using Zaldaren.Capture.Forms;
using Zaldaren.Capture.Recording;
using Zaldaren.ComponentModel;
using ElbeLia.Properties.CaptureResources;
using Zaldaren.Threading;

namespace ElbeLia.Capture.Recording
{
    public sealed class ScreenRecordingAsyncHelper : IProgress
    {
        /// <summary>
        /// Null means idle. The field is non-null from the start of a job until its completion
        /// handler runs.
        /// </summary>
        private ProgressBackgroundWorker backgroundWorker;

        public ScreenRecordingAsyncHelper()
        {
            lock (this)
            {
                backgroundWorker = null;
            }
        }

        private void CreateBackgroundWorker()
        {
            lock (this)
            {
                backgroundWorker = new ProgressBackgroundWorker();
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += backgroundWorker_DoWork;
                backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
                backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
                backgroundWorker.StatusMessageChanged += backgroundWorker_StatusMessageChanged;
            }
        }

        private void CloseBackgroundWorker()
        {
            lock (this)
            {
                if (backgroundWorker != null)
                {
                    // The field is cleared through a local copy, so callers see no worker while it
                    // is being disposed.
                    ProgressBackgroundWorker worker = backgroundWorker;

                    worker.DoWork -= backgroundWorker_DoWork;
                    worker.RunWorkerCompleted -= backgroundWorker_RunWorkerCompleted;
                    worker.ProgressChanged -= backgroundWorker_ProgressChanged;
                    backgroundWorker = null;

                    worker.Dispose();
                }
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkPackage workPackage = (WorkPackage)e.Argument;
            // The argument array must match the delegate's parameter list exactly. A void worker
            // method leaves Result null.
            workPackage.Result = workPackage.Method.DynamicInvoke(workPackage.MethodArgs);

            // Captured here because Cancelled reports false once the worker has been closed.
            workPackage.Context.Cancelled = Cancelled;

            e.Result = workPackage;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, e.Result throws, so the callback never runs, but the worker is
            // already closed.
            // Closed before the callback so that the callback can start another job.
            CloseBackgroundWorker();
            WorkPackage workPackage = (WorkPackage)e.Result;
            InvokeCompletedCallback(workPackage);
        }

        private delegate void InvokeCompletedCallbackHandler(WorkPackage package);

        /// <summary>
        /// When off the UI thread, the method calls itself again through Invoke and waits for it.
        /// The callback then gets the package's Context, not its Result.
        /// </summary>
        private void InvokeCompletedCallback(WorkPackage package)
        {
            var form = Zaldaren.Windows.Forms.Forms.MainFormBase.Current;
            if (form.InvokeRequired)
            {
                form.Invoke(new InvokeCompletedCallbackHandler(InvokeCompletedCallback), package);
                return;
            }

            package.Callback.DynamicInvoke(package.Context);
        }

        private void backgroundWorker_StatusMessageChanged(object sender, StatusMessageEventArgs args)
        {
            NotifyProgressStatusTextChanged(args.StatusMessage);
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            NotifyProgressChanged(e.ProgressPercentage, e.UserState);
        }

        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Suppresses repeat reports of the same scaled value. It starts at 0.
        /// </summary>
        private int lastPercent;

        /// <summary>
        /// Fraction of the 0–100 scale reserved for context initialization.
        /// </summary>
        const float initializePercent = 0.2F;

        /// <summary>
        /// Initialization values are already scaled by the caller, so they pass through unchanged
        /// and skip the lastPercent check.
        /// </summary>
        private void NotifyInitializeProgressChanged(int percent, object userState)
        {
            OnProgressChanged(new ProgressChangedEventArgs(percent, userState));
        }

        private void NotifyProgressChanged(int percent, object userState)
        {
            // Maps worker progress 0–100 onto 20–100 by taking 80% of it and adding 20. For
            // example, 50 becomes 40 + 20 = 60, and 100 becomes 100.
            percent = (int)Math.Round(percent * (1.00F - initializePercent));
            percent += (int)Math.Round(100.00D * initializePercent);
            if (percent != lastPercent)
            {
                OnProgressChanged(new ProgressChangedEventArgs(percent, userState));
                lastPercent = percent;
            }
        }

        private void OnProgressChanged(ProgressChangedEventArgs args)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, args);
            }
        }

        public event StatusMessageEventHandler ProgressStatusTextChanged;

        private void NotifyProgressStatusTextChanged(string statusMessage)
        {
            OnProgressStatusTextChanged(new StatusMessageEventArgs(statusMessage));
        }

        private void OnProgressStatusTextChanged(StatusMessageEventArgs args)
        {
            if (ProgressStatusTextChanged != null)
            {
                ProgressStatusTextChanged(this, args);
            }
        }

        public void SetProgressType(ProgressType progressType)
        {
            NotifyProgressTypeChanged(progressType);
        }

        /// <summary>
        /// Routed through the worker's ReportProgress, so it returns as ProgressChanged and gets
        /// scaled by NotifyProgressChanged. It is ignored when no job is running.
        /// </summary>
        public void UpdateProgress(int progressPercentage)
        {
            lock (this)
            {
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(progressPercentage);
                }
            }
        }

        /// <summary>
        /// Raised directly on the calling thread, not through the worker.
        /// </summary>
        public void SetStatusMessage(string statusMessage)
        {
            NotifyProgressStatusTextChanged(statusMessage);
        }

        public bool Cancelled
        {
            get
            {
                lock (this)
                {
                    if (backgroundWorker != null)
                    {
                        return backgroundWorker.CancellationPending;
                    }

                    return false;
                }
            }
        }

        private delegate void CreateRecordingContextHandler(IRecordingImportContext context, IProgress progress);

        /// <summary>
        /// If a job is already running, the request is dropped and completeCallback is never
        /// called. The worker itself is passed as the job's IProgress.
        /// </summary>
        public void CreateRecordingContextAsync(IRecordingImportContext importContext,
            CreateScreenRecordingCompleteHandler completeCallback)
        {
            lock (this)
            {
                if (backgroundWorker == null)
                {
                    CreateBackgroundWorker();
                    if (backgroundWorker != null)
                    {
                        WorkPackage workPackage = new WorkPackage
                        {
                            Context = new AsyncCompleteContext { ImportContext = importContext },
                            Method = new CreateRecordingContextHandler(CreateRecordingContextWorker),
                            MethodArgs = new object[] { importContext, backgroundWorker },
                            Callback = completeCallback,
                            Result = null,
                        };

                        backgroundWorker.RunWorkerAsync(workPackage);
                    }
                }
            }
        }

        private void CreateRecordingContextWorker(IRecordingImportContext context, IProgress progress)
        {
            // A null or already-cancelled context does nothing, but the completion callback still
            // runs.
            if (context != null)
            {
                if (context.Cancel)
                    return;
                // Subscribed only for this call and removed in finally, so later progress from the
                // context does not reach this helper.
                context.Progress += CreateRecordingContext_ContextProgress;
                try
                {
                    context.CreateRecordingContext();
                }
                finally
                {
                    context.Progress -= CreateRecordingContext_ContextProgress;
                }
            }
        }

        /// <summary>
        /// For example, Current 3 of Count 4 gives factor 25 and 75%, which scaled by 0.2 becomes
        /// 15.
        /// </summary>
        private void CreateRecordingContext_ContextProgress(ProgressCancelEventArgs args)
        {
            float factor = (100.0F) / (float)args.Count;

            int progress = (int)Math.Round(args.Current * factor);
            // Scales initialization progress into the reserved band. For example, 100% becomes 20%,
            // which is the top of the reserved 20% band.
            progress = (int)Math.Round(progress * initializePercent);

            NotifyInitializeProgressChanged(progress, CaptureResources.Resources.InitializingProjectDotDotDot);

            // Passes the helper's cancellation request back so the context can stop early.
            args.Cancel = Cancelled;
        }

        private delegate void CreateScreenRecordingHandler(string commandName, IRecordingImportContext context,
            IProgress progress);

        public void CreateSlidesAsync(string commandName, IRecordingImportContext importContext,
            CreateScreenRecordingCompleteHandler completeCallback)
        {
            lock (this)
            {
                if (backgroundWorker == null)
                {
                    CreateBackgroundWorker();
                    if (backgroundWorker != null)
                    {
                        WorkPackage workPackage = new WorkPackage
                        {
                            Context = new AsyncCompleteContext { ImportContext = importContext },
                            Method = new CreateScreenRecordingHandler(CreateSlidesWorker),
                            MethodArgs = new object[] { commandName, importContext, backgroundWorker },
                            Callback = completeCallback,
                            Result = null,
                        };

                        backgroundWorker.RunWorkerAsync(workPackage);
                    }
                }
            }
        }

        /// <summary>
        /// The command is looked up by name before initialization. After the context is built, the
        /// method returns if cancellation was requested; otherwise the command runs with the
        /// context and the worker as progress.
        /// </summary>
        private void CreateSlidesWorker(string commandName, IRecordingImportContext context, IProgress progress)
        {
            try
            {
                Zaldaren.Windows.Forms.ICommand command = Zaldaren.Design.Commands.Command.GetCommand(commandName);

                if (context != null)
                {
                    if (context.Cancel)
                        return;
                    context.Progress += CreateSlides_ContextProgress;
                    try
                    {
                        context.CreateRecordingContext();
                    }
                    finally
                    {
                        context.Progress -= CreateSlides_ContextProgress;
                    }

                    if (Cancelled)
                        return;

                    command.Execute(context, progress);
                }
            }
            catch
            {
                if (context != null)
                {
                    context.Abort();
                }
            }
        }

        private void CreateSlides_ContextProgress(ProgressCancelEventArgs args)
        {
            float factor = (100.0F) / (float)args.Count;

            // Like import, this progress is confined to the reserved initialization band.
            int progress = (int)Math.Round(args.Current * factor);
            progress = (int)Math.Round(progress * initializePercent);

            NotifyInitializeProgressChanged(progress, CaptureResources.Resources.InitializingProjectDotDotDot);

            args.Cancel = Cancelled;
        }

        /// <summary>
        /// Only requests cancellation. The job sees it through Cancelled in the progress handlers
        /// and after initialization.
        /// </summary>
        public void Cancel()
        {
            lock (this)
            {
                if (backgroundWorker != null)
                {
                    backgroundWorker.CancelAsync();
                }
            }
        }

        public bool Busy
        {
            get
            {
                lock (this)
                {
                    return backgroundWorker != null && backgroundWorker.IsBusy;
                }
            }
        }

        public event ProgressTypeChangedHandler ProgressTypeChanged;

        private void NotifyProgressTypeChanged(ProgressType progressType)
        {
            OnProgressTypeChanged(progressType);
        }

        private void OnProgressTypeChanged(ProgressType progressType)
        {
            if (ProgressTypeChanged != null)
            {
                ProgressTypeChanged(this, progressType);
            }
        }

        /// <summary>
        /// Bundles what one job needs: the method and its arguments, the callback, the Context
        /// given to that callback, and the method's return value.
        /// </summary>
        private sealed class WorkPackage
        {
            public AsyncCompleteContext Context { get; set; }
            public Delegate Method { get; set; }
            public object[] MethodArgs { get; set; }
            public Delegate Callback { get; set; }
            public object Result { get; set; }
        }
    }
}
