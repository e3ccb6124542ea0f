using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Zaldaren.Threading;

/// <summary>
/// A worker thread that runs queued tasks in order. A task given to RunTaskAsync waits until its
/// status is made Ready (so that handlers can be attached first); RunTask waits for the result.
/// </summary>
public sealed class AsyncTaskWorker
{
    private readonly BlockingCollection<AsyncTaskStatus> queue = new();
    private readonly List<AsyncTaskStatus> pending = new();
    private readonly Thread thread;

    internal AsyncTaskWorker(string name, bool isBackground)
    {
        Name = name;
        thread = new Thread(Run) { Name = "TaskServer " + name, IsBackground = isBackground };
        thread.Start();
    }

    public string Name { get; }

    /// <summary>Runs the action on the worker and waits for it (inline when already on the worker).</summary>
    public void RunTask(Action action) => RunTask<object>(() => { action(); return null; });

    public T RunTask<T>(Func<T> func)
    {
        if (Thread.CurrentThread == thread)
        {
            return func();
        }

        var status = new AsyncTaskStatus(this, _ => func());
        status.Ready();
        status.WaitToComplete();
        if (status.Exception != null)
        {
            throw new InvalidOperationException($"A task of the {Name} task server failed.", status.Exception);
        }

        return (T)status.Result;
    }

    public IAsyncTaskStatus RunTaskAsync<T>(Func<T> func) => new AsyncTaskStatus(this, _ => func());

    public IAsyncTaskStatus RunTaskAsync<T>(Func<IProgress, T> func) => new AsyncTaskStatus(this, progress => func(progress));

    /// <summary>Cancels the queued and running tasks of the given correlation.</summary>
    public void CancelAllPendingTasks(Guid correlationGuid)
    {
        AsyncTaskStatus[] matching;
        lock (pending)
        {
            matching = pending.Where(status => status.CorrelationGuid == correlationGuid).ToArray();
        }

        foreach (var status in matching)
        {
            status.CancelTask();
        }
    }

    internal void Enqueue(AsyncTaskStatus status)
    {
        lock (pending)
        {
            pending.Add(status);
        }

        queue.Add(status);
    }

    private void Run()
    {
        foreach (var status in queue.GetConsumingEnumerable())
        {
            status.Execute();
            lock (pending)
            {
                pending.Remove(status);
            }
        }
    }

    /// <summary>One queued task, its progress and its outcome.</summary>
    internal sealed class AsyncTaskStatus : IAsyncTaskStatus, IProgress
    {
        private readonly AsyncTaskWorker worker;
        private readonly Func<IProgress, object> func;
        private readonly ManualResetEventSlim done = new(false);
        private int readied;
        private volatile bool cancelled;

        public AsyncTaskStatus(AsyncTaskWorker worker, Func<IProgress, object> func)
        {
            this.worker = worker;
            this.func = func;
        }

        public Guid CorrelationGuid { get; set; }

        public Guid TaskId { get; } = Guid.NewGuid();

        public object Result { get; private set; }

        public Exception Exception { get; private set; }

        public bool Cancelled => cancelled;

        public event AsyncTaskCallback TaskCompleted;

        public event ProgressTypeChangedHandler ProgressTypeChanged;

        public event StatusMessageEventHandler ProgressStatusTextChanged;

        public event ProgressChangedEventHandler ProgressChanged;

        public void Ready()
        {
            if (Interlocked.Exchange(ref readied, 1) == 0)
            {
                worker.Enqueue(this);
            }
        }

        /// <summary>A queued task does not run; a running one sees Cancelled through its progress.</summary>
        public void CancelTask() => cancelled = true;

        public void WaitToComplete(int timeout) => done.Wait(timeout);

        public void WaitToComplete() => done.Wait();

        internal void Execute()
        {
            var completed = false;
            try
            {
                if (!cancelled)
                {
                    Result = func(this);
                    completed = !cancelled;
                }
            }
            catch (Exception exception)
            {
                Exception = exception;
            }
            finally
            {
                done.Set();
                TaskCompleted?.Invoke(TaskId, Result, completed, cancelled, Exception);
            }
        }

        public void UpdateProgress(int progressPercentage) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progressPercentage, null));

        public void SetStatusMessage(string statusMessage) => ProgressStatusTextChanged?.Invoke(this, new StatusMessageEventArgs(statusMessage));

        public void SetProgressType(ProgressType progressType) => ProgressTypeChanged?.Invoke(this, progressType);
    }
}
