using System;

namespace Zaldaren.BackgroundJobs
{
    /// <summary>
    /// Shorter forms of registering and updating a background job: the parts not given are left
    /// out (no action, no tooltip), and an update without a message keeps the job's message.
    /// </summary>
    public static class BackgroundJobExtensions
    {
        public static IBackgroundJob RegisterJob(this IBackgroundJobManager manager, string display, string statusMessage) =>
            manager.RegisterJob(display, statusMessage, null, null);

        public static void Update(this IBackgroundJob job, BackgroundJobStatus status) =>
            job.Update(status, job.StatusMessage, (Action<IBackgroundJob>)null, null, null);

        public static void Update(this IBackgroundJob job, BackgroundJobStatus status, string statusMessage) =>
            job.Update(status, statusMessage, (Action<IBackgroundJob>)null, null, null);

        public static void Update(this IBackgroundJob job, BackgroundJobStatus status, string statusMessage, Action action, string actionText) =>
            job.Update(status, statusMessage, action == null ? null : _ => action(), actionText, null);
    }
}
