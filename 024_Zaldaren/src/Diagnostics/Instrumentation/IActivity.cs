/*
 * Disposable activity that exposes a stack trace and can hand out a deferral object with its own
 * Stop method; an internal stop-action interface exposes Invoke.
 */
using System;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public interface IActivity : IDisposable
    {
        string StackTrace { get; }
        IActivityStopDeferral DeferStop();
    }

    internal interface IActivityStopAction
    {
        void Invoke();
    }

    public interface IActivityStopDeferral
    {
        void Stop();
    }
}
