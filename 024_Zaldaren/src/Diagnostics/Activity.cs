/*
 * Represents a running activity that calls its stop action when explicitly disposed, unless
 * DeferStop has handed that job to an ActivityStopDeferral. A lock keeps Dispose and DeferStop
 * from interleaving on the deferral and disposed flags. If Dispose is never called, the finalizer
 * does not stop the activity; it reports the leak with the creation stack trace when the
 * ReportActivityStopErrors feature is available.
 */
using System;
using Zaldaren.Configuration;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Diagnostics
{
    internal sealed class Activity : IActivity
    {
        private readonly object lockObject = new object();

        private bool stopDeferred;
        private bool disposed;

        private readonly ActivityType activityType;
        private readonly IDynamicArgsActionInvoker stopAction;

        public string StackTrace { get; }

        public Activity(ActivityType activityType, string stackTrace, IDynamicArgsActionInvoker stopAction)
        {
            this.activityType = activityType;
            this.StackTrace = stackTrace;
            this.stopAction = stopAction;
        }

        ~Activity() { Dispose(false); }

        public void Dispose() { Dispose(true); }

        /// <summary>
        /// After this call Dispose only logs. The returned deferral holds the same stop action and
        /// is now responsible for calling it. Calling DeferStop twice gives two deferrals over one
        /// action.
        /// </summary>
        public IActivityStopDeferral DeferStop()
        {
            lock(this.lockObject)
            {
                this.stopDeferred = true;
                return new ActivityStopDeferral(this.StackTrace, this.activityType, this.stopAction);
            }
        }

        private void Dispose(bool disposing)
        {
            lock(this.lockObject)
            {
                // Repeated Dispose calls return here, so this object invokes the stop action at
                // most once.
                if(this.disposed)
                {
                    return;
                }

                if(disposing)
                {
                    if(this.stopDeferred)
                    {
                        Loggers.MemoryTracking.LogInformation($"Stop deferred for {this.activityType}");
                    }
                    else
                    {
                        this.CompleteActivity();
                    }
                    // Suppressed only on the explicit path, so the finalizer runs only for an
                    // activity that was never disposed.
                    GC.SuppressFinalize(this);
                }
                else
                {
                    string errorMessage =
                        $"Activity for {this.activityType} was not disposed. The data collected may be inaccurate.\nStack trace:\n{this.StackTrace}";

                    if(Features.ReportActivityStopErrors.IsAvailable())
                    {
                        Instances.ErrorReporter.SendSilentlyAsync(new Exception(errorMessage));
                    }
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Exceptions from the stop action are swallowed and reported only when the
        /// ReportActivityStopErrors feature is available.
        /// </summary>
        private void CompleteActivity()
        {
            try
            {
                this.stopAction.Invoke();
            }
            catch(Exception exc)
            {
                string errorMessage = $"Error stopping {this.activityType} activity.\nStack trace:\n{this.StackTrace}";
                if(Features.ReportActivityStopErrors.IsAvailable())
                {
                    Instances.ErrorReporter.SendSilentlyAsync(new Exception(errorMessage, exc));
                }
            }
        }
    }
}
