/*
 * Relays an IProgressReporter's progress events to an IProgress display, mapping each report into
 * a band of that display. It subscribes on construction and unsubscribes when disposed. When a
 * display is present, its Cancelled flag is copied into each event's Cancel so the reporter can
 * stop.
 */
using System;
using Zaldaren.Threading;

namespace Zaldaren.Capture.Recording
{
    public sealed class ProgressReportingProxy : DisposableBase
    {
        public ProgressReportingProxy(IProgress progress, IProgressReporter reporter, int progressBefore = 0, float progressScale = 1, bool forwardOnly = true, bool updateMessages = true)
        {
            this.updateMessages = updateMessages;
            this.forwardOnly = forwardOnly;
            this.progressBefore = progressBefore;
            this.progressScale = progressScale;
            this.lastPercent = progressBefore;
            this.progress = progress;
            this.reporter = reporter;
            this.reporter.Progress += reporter_Progress;
        }
	    /// <summary>
	    /// Computes percent of Count, times progressScale, plus progressBefore, clamped to 0–100.
	    /// For 3 of 4 with before 20 and scale 0.5: 75, then Math.Round(37.5) = 38, then 58. With
	    /// forwardOnly, a smaller value is raised to the last one, and lastPercent starts at
	    /// progressBefore, so the display never moves back.
	    /// </summary>
	    public void reporter_Progress(ProgressCancelEventArgs args)
	    {
            int val = (int)Math.Round((args.Current / (float)args.Count) * 100);
            val = (int)Math.Round(val * progressScale);
            val = progressBefore + val;
            if (forwardOnly)
            {
                val = Math.Max(lastPercent, val);
            }
            val = MathEx.Constrain(val, 0, 100);

            this.lastPercent = val;
            if (this.progress != null)
            {
                this.progress.UpdateProgress(val);
                if (!string.IsNullOrEmpty(args.Status) && this.updateMessages)
                {
                    this.progress.SetStatusMessage(args.Status);
                }
                args.Cancel = this.progress.Cancelled; 
            }
	    }
	    protected override void DisposeManagedResources()
	    {
            reporter.Progress -= reporter_Progress;
	    }
	    protected override void DisposeUnmanagedResources()
	    {
	    }
        private int progressBefore;
        private float progressScale;
        private IProgress progress;
        private IProgressReporter reporter;
        private int lastPercent;
        private bool updateMessages = true;
        private bool forwardOnly = true;
    }
}
