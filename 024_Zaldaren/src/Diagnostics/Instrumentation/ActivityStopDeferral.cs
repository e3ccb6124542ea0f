/*
 * Makes sure an activity's stop action runs, and reports when it does not. Stop runs the action
 * under a lock and suppresses finalization. If the object is finalized without Stop ever being
 * called, the finalizer sends a silent error report. Both paths share the stopped flag and build
 * messages naming the activity, with the captured stack trace appended when there is one; reports
 * go out only when the ReportActivityStopErrors feature is available.
 */
using System;
using Zaldaren.Configuration;

namespace Zaldaren.Diagnostics.Instrumentation
{
    internal sealed class ActivityStopDeferral : IActivityStopDeferral
    {
        private readonly object lockObject = new object();
        /// <summary>
        /// Set only after stopAction returns without throwing.
        /// </summary>
        private bool stopped;
        private readonly string stackTrace;
        private readonly string activityClassName;
        private readonly string activityName;
        private readonly IActivityStopAction stopAction;

        public ActivityStopDeferral(string stackTrace, string activityClassName, string activityName, IActivityStopAction stopAction)
        {
            this.stackTrace = stackTrace;
            this.activityClassName = activityClassName;
            this.activityName = activityName;
            this.stopAction = stopAction;
        }

        ~ActivityStopDeferral()
        {
            bool wasStopped;

            lock (lockObject)
            {
                wasStopped = stopped;
            }

            // Reached only when Stop was never called, because every Stop call suppresses
            // finalization.
            if (!wasStopped)
            {
                var errorMessage = 
                    $"Error, the activity {activityClassName}.{activityName} stop deferral was never stopped!";
            
                errorMessage = AppendStackTraceToErrorMessage(errorMessage);

                if (Configuration.Features.ReportActivityStopErrors.IsAvailable())
                {
                    Instances.ErrorReporter.SendSilentlyAsync(new Exception(errorMessage))
                        .Forget();
                }
            }
        }

        public void Stop()
        {
            lock (lockObject)
            {
                CompleteActivity();
                // Runs even when the action threw, so a failed stop is reported once from
                // CompleteActivity and not again by the finalizer; a later Stop call retries,
                // because stopped is still false.
                GC.SuppressFinalize(this);
            }
        }

        private void CompleteActivity()
        {
            try
            {
                if (stopped)
                {
                    return;
                }

                stopAction.Invoke();

                stopped = true;
            }
            catch (Exception e)
            {
                var errorMessage = $"Error stopping activity {activityClassName}.{activityName}";
                errorMessage = AppendStackTraceToErrorMessage(errorMessage);

                if (Configuration.Features.ReportActivityStopErrors.IsAvailable())
                {
                    Instances.ErrorReporter.SendSilentlyAsync(new Exception(errorMessage, e))
                        .Forget();
                }
            }
        }

        private string AppendStackTraceToErrorMessage(string errorMessage)
        {
            // A null or blank trace adds nothing, so the message stays on one line.
            if (!string.IsNullOrWhiteSpace(stackTrace))
            {
                errorMessage += Environment.NewLine + "Stack trace:" + Environment.NewLine + stackTrace;
            }

            return errorMessage;
        }
    }
}
