/*
 * Carries a deferred activity stop. Stop invokes the stop action under a lock and marks the
 * deferral finished. The finalizer reports an error if the object is collected before Stop was
 * called. Error messages get the creation stack trace appended when one was captured.
 */
using System;
using Zaldaren.Configuration;

namespace Zaldaren.Diagnostics
{
    internal sealed class ActivityStopDeferral : IActivityStopDeferral
    {
        private readonly object lockObject = new object();

        private bool stopped;

        private readonly string stackTrace;
        private readonly ActivityType activityType;
        private readonly IDynamicArgsActionInvoker stopAction;

        public ActivityStopDeferral(string stackTrace, ActivityType activityType, IDynamicArgsActionInvoker stopAction)
        {
            this.stackTrace = stackTrace;
            this.activityType = activityType;
            this.stopAction = stopAction;
        }

        /// <summary>
        /// Reached only when Stop was never called, because Stop always suppresses finalization.
        /// </summary>
        ~ActivityStopDeferral()
        {
            lock(this.lockObject)
            {
                if(this.stopped)
                {
                    // all is well
                    return;
                }
            }

            string errorMessage = AppendStackTraceToErrorMessage($"Error, the activity {this.activityType} stop deferral was never stopped!");

            if(Features.ReportActivityStopErrors.IsAvailable())
            {
                Instances.ErrorReporter.SendSilentlyAsync(new Exception(errorMessage));
            }
        }

        public void Stop()
        {
            lock(this.lockObject)
            {
                this.CompleteActivity();
                // Suppressed even when the stop action threw, so a failed stop is reported once
                // from the catch and not again at collection.
                GC.SuppressFinalize(this);
            }
        }

        private void CompleteActivity()
        {
            try
            {
                // Makes Stop a no-op after a successful stop. Because stopped is set only after
                // Invoke returns, a throwing action runs again on the next Stop call.
                if(this.stopped)
                {
                    return;
                }

                this.stopAction.Invoke();
                this.stopped = true;
            }
            catch(Exception exc)
            {
                string errorMessage = AppendStackTraceToErrorMessage($"Error stopping activity {this.activityType}");

                if(Features.ReportActivityStopErrors.IsAvailable())
                {
                    Instances.ErrorReporter.SendSilentlyAsync(new Exception(errorMessage, exc));
                }
            }
        }

        private string AppendStackTraceToErrorMessage(string errorMessage)
        {
            // A null or blank trace, as when LogStackStrace is off, leaves the message unchanged.
            if(!string.IsNullOrWhiteSpace(this.stackTrace))
            {
                errorMessage += Environment.NewLine + "Stack trace:" + Environment.NewLine + this.stackTrace;
            }
            return errorMessage;
        }
    }
}
