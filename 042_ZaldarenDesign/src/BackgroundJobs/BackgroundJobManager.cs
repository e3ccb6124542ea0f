/*
 * Keeps a lock-protected list of background jobs and publishes change notifications. Registering
 * or deregistering a job, or a Status change on a job still in the list, queues an OnNext on the
 * thread pool through a synchronized observer. Subscribers read JobsChangedObservable, which is
 * the subject passed through a 100 ms Debounce. Both Project Loaded and Project Closed messages
 * raise AbandonProjectJobs. Dispose completes the stream and drops both project subscriptions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.BackgroundJobs;
using Zaldaren.Reactive;
using Microsoft.VisualStudio.Threading;
using System;

namespace Zaldaren.Design.BackgroundJobs;

internal class BackgroundJobManager : IBackgroundJobManager
{
    private IDisposable projectClosedSubscription;
    private IDisposable projectLoadedSubscription;
    private Subject<BackgroundJobsChangedEventArgs> jobsChangedSubject;
    private IObserver<BackgroundJobsChangedEventArgs> jobsChangedObserver;
    public event EventHandler AbandonProjectJobs;
    private readonly List<IBackgroundJob> jobs = [];

    public BackgroundJobManager(IMessageDispatcher messageDispatcher)
    {
        projectClosedSubscription = messageDispatcher.GetObservable<Project.Messages.Closed>().Subscribe(_ => OnAbandonProjectJobs());
        projectLoadedSubscription = messageDispatcher.GetObservable<Project.Messages.Loaded>().Subscribe(_ => OnAbandonProjectJobs());
        jobsChangedSubject = new Subject<BackgroundJobsChangedEventArgs>();
        // With preventReentrancy set, Rx serializes the OnNext calls coming from concurrent
        // Task.Run callbacks, so the subject never sees overlapping calls.
        jobsChangedObserver = Observer.Synchronize(jobsChangedSubject, true);
        JobsChangedObservable = jobsChangedSubject.AsObservable().Debounce(TimeSpan.FromMilliseconds(100));
    }
    public IObservable<BackgroundJobsChangedEventArgs> JobsChangedObservable { get; private set; }

    public void Dispose()
    {
        // The null check makes a second Dispose skip completion. The subscription disposals below
        // are null-safe as well.
        if (jobsChangedSubject != null)
        {
            jobsChangedObserver.OnCompleted();
            jobsChangedSubject.Dispose();
            JobsChangedObservable = null;
            jobsChangedObserver = null;
            jobsChangedSubject = null;
        }
        projectClosedSubscription?.Dispose();
        projectClosedSubscription = null;
        projectLoadedSubscription?.Dispose();
        projectLoadedSubscription = null;
    }

    void OnAbandonProjectJobs()
    {
        AbandonProjectJobs?.Invoke(this, EventArgs.Empty);
    }

    public IReadOnlyCollection<IBackgroundJob> GetJobs()
    {
        lock (jobs)
            return new ReadOnlyCollection<IBackgroundJob>(jobs.ToList());
    }

    public IBackgroundJob RegisterJob(string display, string statusMessage, Action<IBackgroundJob> action, string actionText)
    {
        var job = new BackgroundJob
        {
            Display = display,
            StatusMessage = statusMessage,
            Action = action,
            ActionText = actionText
        };
        // The handler is never detached. After DeRegisterJob, the membership check under the lock
        // keeps that job's status changes from publishing anything.
        job.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName != nameof(BackgroundJob.Status))
                return;
            lock (jobs)
                if (!jobs.Contains(job))
                    return;
            DispatchJobsChanged();
        };
        lock (jobs)
            jobs.Add(job);
        DispatchJobsChanged();
        
        return job;
    }

    public void DeRegisterJob(IBackgroundJob job)
    {
        lock (jobs)
            jobs.Remove(job);
        DispatchJobsChanged();
    }

    void DispatchJobsChanged()
    {
        // The field is read once into a local, so a concurrent Dispose that nulls it cannot cause
        // a null dereference. A task queued before Dispose still holds the old observer, which is
        // why ObjectDisposedException is caught.
        var observer = jobsChangedObserver;
        if (observer == null)
            return;
        // The notification runs on the thread pool and is not awaited, so callers of RegisterJob,
        // DeRegisterJob or a Status setter never block on subscribers.
        Task.Run(() =>
        {
            try
            {
                observer.OnNext(new BackgroundJobsChangedEventArgs());
            }
            catch (ObjectDisposedException)
            {
                // The manager was disposed after this notification was queued; nothing to publish.
            }
        }).Forget();
    }
}
