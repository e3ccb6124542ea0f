using System;

namespace Zaldaren.BackgroundJobs
{
    /// <summary>
    /// Raised when a job is registered or deregistered; listeners read the jobs from the manager.
    /// </summary>
    public sealed class BackgroundJobsChangedEventArgs : EventArgs
    {
    }
}
