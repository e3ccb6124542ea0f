using System;
using Zaldaren.Threading;

namespace Zaldaren.Wpf.View
{
    // Progress reporter that never schedules more than one `apply` at a time. Reports that arrive while a
    // drain is already scheduled replace the pending report, so only the most recent one is applied.
    // `preserveNullText` keeps the pending report's text and wait message when a new report leaves them null.
    internal sealed class QueuedProgressReporter : IProgress<ThreadedWaitDialogProgressData>, IDisposable
    {
        private readonly object sync = new object();
        private readonly Action<Action> dispatch;
        private readonly Action<ThreadedWaitDialogProgressData> apply;
        private readonly bool preserveNullText;
        /// <summary>
        /// The pending report is replaced, never queued, so intermediate steps are dropped on
        /// purpose.
        /// </summary>
        private ThreadedWaitDialogProgressData pending; // most recent report not yet applied
        private bool scheduled;                          // true while a drain is queued
        private bool isCancellationEnabled = true;
        private bool disposed;

        public bool IsCancellationEnabled
        {
            get
            {
                lock (sync)
                {
                    // Once disposed or cancelled, cancellation always reads as unavailable.
                    return isCancellationEnabled && !disposed;
                }
            }
            set
            {
                lock (sync)
                {
                    // Writes after disposal are ignored so TryCancel cannot succeed again.
                    if (!disposed)
                    {
                        isCancellationEnabled = value;
                    }
                }
            }
        }

        public QueuedProgressReporter(Action<Action> dispatch, Action<ThreadedWaitDialogProgressData> apply, bool preserveNullText)
        {
            this.dispatch = dispatch;
            this.apply = apply;
            this.preserveNullText = preserveNullText;
        }

        public void Dispose()
        {
            lock (sync)
            {
                disposed = true;
                pending = null;
            }
        }

        public void Report(ThreadedWaitDialogProgressData value)
        {
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }

                // Each report sets cancelability, overriding any value set through the property.
                isCancellationEnabled = value.IsCancelable;

                // Overwrite any earlier pending report with this one.
                pending = new ThreadedWaitDialogProgressData
                {
                    CurrentStep = value.CurrentStep,
                    TotalSteps = value.TotalSteps,
                    IsCancelable = value.IsCancelable,
                    ProgressText = preserveNullText ? (value.ProgressText ?? pending?.ProgressText) : value.ProgressText,
                    WaitMessage = preserveNullText ? (value.WaitMessage ?? pending?.WaitMessage) : value.WaitMessage
                };

                // Only schedule a drain if one isn't already queued.
                if (scheduled)
                {
                    // A drain is already queued and will pick up the report just stored.
                    return;
                }
                scheduled = true;
            }

            // Dispatch runs outside the lock so a synchronous dispatcher can take the lock in
            // Drain without deadlock.
            dispatch(Drain);
        }

        // Returns true only if cancellation was possible when called; no further reports are applied afterwards.
        public bool TryCancel()
        {
            lock (sync)
            {
                if (disposed || !isCancellationEnabled)
                {
                    return false;
                }
                // Marking the reporter disposed stops any queued drain from applying a report.
                disposed = true;
                pending = null;
                return true;
            }
        }

        private void Drain()
        {
            ThreadedWaitDialogProgressData value;
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }
                // Clearing scheduled inside the same lock lets the next Report queue a fresh
                // drain; a report that arrives during apply is applied by that later drain.
                value = pending;
                pending = null;
                scheduled = false;
            }
            // apply runs outside the lock so it can call back into Report without blocking.
            apply(value);
        }
    }
}
