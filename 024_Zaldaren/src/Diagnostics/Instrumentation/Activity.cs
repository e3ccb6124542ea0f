using System;
using Zaldaren.Configuration;

namespace Zaldaren.Diagnostics.Instrumentation
{
    /// <summary>
    /// Dispose runs the stop once, unless DeferStop was called, in which case the returned deferral
    /// runs it. Stop errors are reported only by the variants that turn ReportActivityStopErrors on.
    /// </summary>
    internal abstract class Activity : IActivity, IActivityStopAction
    {
        private readonly object lockObject = new object();
        private readonly string activityClassName;
        private readonly string activityName;
        private bool stopDeferred;
        private bool disposed;

        public string StackTrace { get; }

        protected virtual bool ReportActivityStopErrors => false;

        protected Activity(string stackTrace, string activityClassName, string activityName)
        {
            StackTrace = stackTrace;
            this.activityClassName = activityClassName;
            this.activityName = activityName;
        }

        protected abstract void InvokeStop();

        void IActivityStopAction.Invoke() => InvokeStop();

        public IActivityStopDeferral DeferStop()
        {
            lock (lockObject)
            {
                stopDeferred = true;
                return new ActivityStopDeferral(StackTrace, activityClassName, activityName, this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            lock (lockObject)
            {
                if (disposed)
                {
                    return;
                }

                disposed = true;

                if (!disposing)
                {
                    Report(new Exception($"Activity {activityClassName}.{activityName} was not disposed. The data collected may be inaccurate."));
                }
                else if (!stopDeferred)
                {
                    try
                    {
                        InvokeStop();
                    }
                    catch (Exception e)
                    {
                        Report(new Exception($"Error stopping activity {activityClassName}.{activityName}", e));
                    }
                }
            }
        }

        private void Report(Exception exception)
        {
            if (ReportActivityStopErrors && Features.ReportActivityStopErrors.IsAvailable())
            {
                Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
            }
        }
    }
}
