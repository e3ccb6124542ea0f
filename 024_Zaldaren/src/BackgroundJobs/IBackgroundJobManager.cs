/*
 * Registers and deregisters background jobs, lists the current set, publishes changes as an
 * observable, and raises an event to abandon project jobs.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.BackgroundJobs
{
    public interface IBackgroundJobManager
    {
        event EventHandler AbandonProjectJobs;

        IObservable<BackgroundJobsChangedEventArgs> JobsChangedObservable { get; }

        IReadOnlyCollection<IBackgroundJob> GetJobs();

        IBackgroundJob RegisterJob(string display, string statusMessage, Action<IBackgroundJob> action, string actionText);
        void DeRegisterJob(IBackgroundJob job);
    }
}
