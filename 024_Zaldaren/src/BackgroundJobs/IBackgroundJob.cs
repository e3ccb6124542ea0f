/*
 * Describes a background job shown to the user: a display name, one of four statuses, a status
 * message, and an optional follow-up action with its label and tooltip.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.BackgroundJobs
{
    public enum BackgroundJobStatus
    {
        Busy,
        Cancelled,
        Failed,
        Complete
    }

    public interface IBackgroundJob
    {
        string Display { get; set; }
        BackgroundJobStatus Status { get; set; }

        string StatusMessage { get; set; }
        Action<IBackgroundJob> Action { get; set; }
        Func<Task> AsyncFunc { get; set; }
        string ActionText { get; set; }
        string ToolTip { get; set; }

        /// <summary>
        /// Each Update overload sets status, message, action and label in one call. The action is
        /// either a delegate that takes the job or an async Func&lt;Task&gt;, and only the third
        /// overload also replaces Display.
        /// </summary>
        void Update(BackgroundJobStatus status, string statusMessage, Action<IBackgroundJob> action, string actionText, string toolTip = null);
        void Update(BackgroundJobStatus status, string statusMessage, Func<Task> asyncFunc, string actionText, string toolTip = null);
        void Update(string display, BackgroundJobStatus status, string statusMessage, Action<IBackgroundJob> action, string actionText, string toolTip = null);
    }
}
