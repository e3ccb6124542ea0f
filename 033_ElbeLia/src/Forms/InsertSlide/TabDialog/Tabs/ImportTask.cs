/*
 * Bridges a background import to the UI. It subscribes to an IAsyncTaskStatus's progress,
 * status-text, progress-type and completion events and re-raises each as its own event, passing
 * itself as the context. Each handler first checks whether the main form needs an invoke. If it
 * does, the handler re-posts itself through BeginInvoke with the same arguments, so the second
 * call runs on the UI thread and raises the public event there. The task takes ownership of the
 * ImportContext it is given and disposes it; disposal also unhooks the status events, so nothing
 * more is forwarded after that.
 */
using System;
using System.ComponentModel;
using Zaldaren.Collections.Generic;
using static Zaldaren.Instances;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    public sealed class ImportTask : DisposableBase
    {
        #region Delegates

        public delegate void ProgressChangedHandler(ImportTask context, int percent);

        public delegate void ProgressTypeChangedHandler(ImportTask context, ProgressType progressType);

        public delegate void StatusMessageEventHandler(ImportTask context, string statusMessage);

        /// <summary>
        /// The state argument carries the method return value reported by the status object, passed
        /// through unchanged.
        /// </summary>
        public delegate void TaskCompleteHandler(ImportTask context, bool completed, bool taskCancelled, object state);

        #endregion Delegates

        #region Events

        public event ProgressChangedHandler ProgressChanged;
        public event StatusMessageEventHandler StatusMessageChanged;
        public event ProgressTypeChangedHandler ProgressTypeChanged;
        public event TaskCompleteHandler TaskCompleted;

        #endregion Events

        #region Properties

        public string Filename { get; private set; }
        public ImportFileType ImportType { get; private set; }
        public IAsyncTaskStatus TaskStatus { get; private set; }
        public ImportContext ImportContext { get; private set; }
        public object UserData { get; private set; }
        public ImportOperation Operation { get; private set; }
        /// <summary>
        /// Mirrors the completed flag from the most recent completion report; it stays false until
        /// one arrives.
        /// </summary>
        public bool Completed { get; private set; }

        #endregion Properties

        #region Initialization

        /// <summary>
        /// status must be non-null because it is dereferenced straight away to hook its events;
        /// userData is only stored for callers to read back later.
        /// </summary>
        public ImportTask(string filename, ImportFileType importType, ImportOperation operation, IAsyncTaskStatus status, ImportContext context, object userData)
        {
            Filename = filename;
            ImportType = importType;
            TaskStatus = status;
            UserData = userData;
            Operation = operation;

            // Setup task events, better do it here so we can unhook on object cleanup.

            TaskStatus.ProgressChanged += TaskStatus_ProgressChanged;
            TaskStatus.ProgressStatusTextChanged += TaskStatus_ProgressStatusTextChanged;
            TaskStatus.ProgressTypeChanged += TaskStatus_ProgressTypeChanged;
            TaskStatus.TaskCompleted += TaskStatus_TaskCompleted;
            ImportContext = context;
        }

        #endregion Initialization

        #region Event Handlers

        /// <summary>
        /// Read again on every use, so each handler marshals to whichever main form is current at
        /// that moment.
        /// </summary>
        private Zaldaren.Windows.Forms.Forms.MainFormBase MainForm => Zaldaren.Windows.Forms.Forms.MainFormBase.Current;

        private void TaskStatus_TaskCompleted(Guid taskid, object methodReturnValue, bool completed, bool taskCancelled, Exception exception)
        {
            // Set before marshaling, on whatever thread reported completion, so it is already true
            // before the UI-thread call runs and raises TaskCompleted.
            Completed = completed;

            // With no main form the handler carries on directly and raises the event on the
            // reporting thread.
            if (MainForm != null && MainForm.InvokeRequired)
            {
                MainForm.BeginInvoke(new AsyncTaskCallback(TaskStatus_TaskCompleted),
                    taskid, methodReturnValue, completed, taskCancelled, exception);

                return;
            }

            if (exception != null)
            {
                // The exception is handed to the error reporter without awaiting, and subscribers
                // are still told the task finished.
                ErrorReporter.HandleForegroundExceptionAsync(exception).Forget();
            }

            if (TaskCompleted != null)
            {
                // methodReturnValue is forwarded as the state argument, so subscribers receive the
                // imported result there.
                TaskCompleted(this, completed, taskCancelled, methodReturnValue);
            }
        }

        private void TaskStatus_ProgressTypeChanged(object sender, ProgressType progressType)
        {
            if (MainForm != null && MainForm.InvokeRequired)
            {
                MainForm.BeginInvoke(new Zaldaren.Threading.ProgressTypeChangedHandler(TaskStatus_ProgressTypeChanged), sender, progressType);
                return;
            }

            if (ProgressTypeChanged != null)
            {
                ProgressTypeChanged(this, progressType);
            }
        }

        private void TaskStatus_ProgressStatusTextChanged(object sender, StatusMessageEventArgs args)
        {
            if (MainForm != null && MainForm.InvokeRequired)
            {
                MainForm.BeginInvoke(new Zaldaren.Threading.StatusMessageEventHandler(TaskStatus_ProgressStatusTextChanged), sender, args);
                return;
            }

            if (StatusMessageChanged != null)
            {
                StatusMessageChanged(this, args.StatusMessage);
            }
        }

        private void TaskStatus_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Any exception raised while marshaling or inside a ProgressChanged subscriber is
            // caught and dropped, so progress updates never propagate an error back to the
            // reporting thread.
            try
            {
                if (MainForm.InvokeRequired)
                {
                    MainForm.BeginInvoke(new ProgressChangedEventHandler(TaskStatus_ProgressChanged), sender, e);
                    return;
                }

                if (ProgressChanged != null)
                {
                    ProgressChanged(this, e.ProgressPercentage);
                }
            }
            catch
            {
            }
        }

        #endregion Event Handlers

        #region Public Methods

        /// <summary>
        /// Only forwards the request to the status object; this class keeps no cancelled flag of
        /// its own, and the outcome arrives later through the completion handler.
        /// </summary>
        public void CancelTask()
        {
            TaskStatus.CancelTask();
        }

        #endregion Public Methods

        #region Dispose

        protected override void DisposeManagedResources()
        {
            // Nulling the reference after disposing it means a repeated call skips the context
            // instead of disposing it twice.
            if (ImportContext != null)
            {
                ImportContext.Dispose();
                ImportContext = null;
            }

            // Unhooking stops further forwarding, but calls already queued with BeginInvoke can
            // still run after this.
            TaskStatus.ProgressChanged -= TaskStatus_ProgressChanged;
            TaskStatus.ProgressStatusTextChanged -= TaskStatus_ProgressStatusTextChanged;
            TaskStatus.ProgressTypeChanged -= TaskStatus_ProgressTypeChanged;
            TaskStatus.TaskCompleted -= TaskStatus_TaskCompleted;
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion Dispose
    }
}
