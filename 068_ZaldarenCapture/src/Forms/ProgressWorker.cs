/*
 * Runs a caller-supplied task on an STA background worker while a modal progress form is shown,
 * then returns the task's result. StartTask moves to the UI thread, starts the worker with the
 * arguments and blocks in ShowDialog. On the worker thread, DoWork subscribers receive the worker
 * as their IProgress sink. When they return, the form shows 100%, stores the result and cancel
 * flag, and closes itself, which ends ShowDialog. Progress and status updates reach the UI thread
 * through BeginInvoke.
 */
using Zaldaren.Capture.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Capture.Forms
{
    /// <summary>
    /// A progress form that runs its task on an STA background worker
    /// </summary>
    public sealed class ProgressWorker : BaseForm
    {
        private Zaldaren.Windows.Forms.Metro.MetroProgressBar progressBar;
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelProgress;
        private delegate void CloseHandler();
        private ProgressBackgroundWorker worker;
        private object result;
        private bool activated;
        private ManualResetEvent completedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Cleared after the final 100% update, so any later progress report returns early.
        /// </summary>
        private bool reportProgress = true;

        /// <summary>
        /// Set on the first activation only, so another thread can wait until the dialog is on
        /// screen.
        /// </summary>
        public ManualResetEvent formAvailable = new ManualResetEvent(false);

        public ProgressWorker()
        {
            this.TopMost = true;

            Loggers.Capture.LogInformation("*** Instantiated on thread '{ThreadName}'", System.Threading.Thread.CurrentThread.Name ?? string.Empty);

            InitializeComponent();
            // Matches the 0..100 clamp applied in UpdateProgress.
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;

            this.worker = new ProgressBackgroundWorker();
            this.worker.WorkerSupportsCancellation = true;
            this.worker.WorkerReportsProgress = true;
            this.worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            this.worker.StatusMessageChanged += new StatusMessageEventHandler(worker_StatusMessageChanged);
            this.worker.StatusMessageChanged += new StatusMessageEventHandler(worker_StatusMessageChanged);
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
        }

        public bool SupportsCancellation
        {
            get { return this.worker.WorkerSupportsCancellation; }
            set { this.worker.WorkerSupportsCancellation = value; }
        }

        /// <summary>
        /// Called when the worker starts the work
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the DoWork subscribers do the actual task and may report
            // progress, set status text and poll Cancelled through the worker.
            reportProgress = true;
            this.NotifyDoWork(this.worker, e);
            this.UpdateProgress(100, Properties.Resources.Finished);
            reportProgress = false;

            // Copied before closing so StartTask, resuming after ShowDialog, can return the result
            // and callers can read Cancelled.
            this.result = e.Result;
            this.Cancelled = e.Cancel;
            this.InvokeClose();
        }

        private void InvokeClose()
        {
            // Close must run on the UI thread; Invoke waits for it to finish.
            if (this.InvokeRequired)
                this.Invoke(new CloseHandler(this.Close));
            else
                this.Close();
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.UpdateProgress(e.ProgressPercentage, e.UserState as string);
        }

        private void worker_StatusMessageChanged(object sender, StatusMessageEventArgs args)
        {
            this.SetInfo(args.StatusMessage);
        }
        public bool Cancelled { get; set; }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressWorker));
            progressBar = new Zaldaren.Windows.Forms.Metro.MetroProgressBar();
            labelProgress = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            progressBar.Style = ProgressBarStyle.Marquee;
            // 
            // labelProgress
            // 
            resources.ApplyResources(labelProgress, "labelProgress");
            labelProgress.Name = "labelProgress";
            // 
            // ProgressWorker
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(labelProgress);
            Controls.Add(progressBar);
            Name = "ProgressWorker";
            ResumeLayout(false);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (!this.activated)
            {
                this.activated = true;
                formAvailable.Set();
            }
        }

        private void UpdateProgress(int percent, string info)
        {
            if (reportProgress == false)
                return;

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateProgressDelegate(this.UpdateProgress), new object[] { percent, info });
            }
            else
            {
                // Example: 120 becomes 100 and -5 becomes 0, keeping the assignment within the
                // bar's range.
                percent = MathEx.Constrain(percent, 0, 100);

                //to make things smoother, we animate if going forward rather
                //than just setting the value
                if (percent > this.progressBar.Value)
                {
                    // Going from 40 to 60 steps through 21 values with a 2 ms sleep each, about 42
                    // ms spent on the UI thread.
                    for (int i = this.progressBar.Value; i <= percent; i++)
                    {
                        this.progressBar.Value = i;
                        this.progressBar.Invalidate();
                        Thread.Sleep(2);
                    }
                }
                else
                {
                    // Backward moves jump straight to the value without animation.
                    this.progressBar.Value = percent;
                    this.progressBar.Invalidate();
                }

                this.progressBar.Update();

                // A null or empty message keeps the previous label text.
                if (!string.IsNullOrEmpty(info))
                    labelProgress.Text = info;
            }
        }

        public void SetInfo(string value)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ProgressInfoChangeDelegate(this.SetInfo), new object[] {value});
            }
            else
            {
                labelProgress.Text = value;
                labelProgress.Update();
            }
        }

        /// <summary>
        /// Callable from any thread; off the UI thread it re-enters itself via Invoke and still
        /// returns the task result synchronously.
        /// </summary>
        public object StartTask(string title, params object[] args)
        {
            if (this.InvokeRequired)
                return this.Invoke(new ShowProgressDelegate(this.StartTask), new object[] { title, args });

            this.completedEvent.Reset();

            this.UpdateProgress(0, Properties.Resources.Starting);
            this.Text = title;
            this.worker.RunWorkerAsync(args);
            // Blocks until InvokeClose closes the form at the end of the work; result then holds
            // what the DoWork subscribers put in e.Result.
            this.ShowDialog();

            return this.result;
        }

        public void CancelTask()
        {
            // Only requests cancellation; the running task sees it through IProgress.Cancelled and
            // decides when to stop.
            this.worker.CancelAsync();
        }

        public event DoWorkEventHandler DoWork;

        /// <summary>
        /// The form is the sender and the worker the progress sink; with no subscribers the task
        /// does nothing and result is left unchanged.
        /// </summary>
        private void NotifyDoWork(IProgress progress, DoWorkEventArgs args)
        {
            if (DoWork != null)
                DoWork(this, progress, args);
        }
    }

}
