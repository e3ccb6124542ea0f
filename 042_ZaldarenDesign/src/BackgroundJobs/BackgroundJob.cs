/*
 * Holds one background job's display text, status, status message, button text, tooltip and the
 * work to run, each stored through SetField from NotifyPropertyChangedSource. The work is either a
 * synchronous Action that receives the job or an awaitable AsyncFunc. The Update overloads replace
 * several properties in one call, and each one clears whichever kind of work it does not set. Only
 * the last overload also changes Display.
 */
using Zaldaren.BackgroundJobs;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.BackgroundJobs
{
    /// <summary>
    /// Implements IBackgroundJob on top of NotifyPropertyChangedSource, so every property write
    /// goes through SetField.
    /// </summary>
    internal class BackgroundJob : NotifyPropertyChangedSource, IBackgroundJob
    {
        #region Constants and Fields

        private string display;
        private BackgroundJobStatus status;
        private string statusMessage;
        /// <summary>
        /// The Update overloads leave at most one of action and asyncFunc set, but writing either
        /// property directly does not clear the other.
        /// </summary>
        private Action<IBackgroundJob> action;
        private Func<Task> asyncFunc;
        private string actionText;
        private string toolTip;

        #endregion Constants and Fields

        #region Properties

        public string Display
        {
            get => display;
            set => SetField(ref display, value);
        }

        public BackgroundJobStatus Status
        {
            get => status;
            set => SetField(ref status, value);
        }

        public string StatusMessage
        {
            get => statusMessage;
            set => SetField(ref statusMessage, value);
        }

        public Action<IBackgroundJob> Action
        {
            get => action;
            set => SetField(ref action, value);
        }

        public Func<Task> AsyncFunc
        {
            get => asyncFunc;
            set => SetField(ref asyncFunc, value);
        }

        public string ActionText
        {
            get => actionText;
            set => SetField(ref actionText, value);
        }

        public string ToolTip
        {
            get => toolTip;
            set => SetField(ref toolTip, value);
        }

        #endregion Properties

        /// <summary>
        /// Leaves Display unchanged, and sets the properties in the order written.
        /// </summary>
        public void Update(BackgroundJobStatus status, string statusMessage, Action<IBackgroundJob> action, string actionText, string toolTip)
        {
            Status = status;
            StatusMessage = statusMessage;
            Action = action;
            AsyncFunc = null; // Clear async func when using sync action
            ActionText = actionText;
            ToolTip = toolTip;
        }

        /// <summary>
        /// Use this overload when the job's work is awaitable. Display stays as it was.
        /// </summary>
        public void Update(BackgroundJobStatus status, string statusMessage, Func<Task> asyncFunc, string actionText, string toolTip)
        {
            Status = status;
            StatusMessage = statusMessage;
            Action = null; // Clear sync action when using async func
            AsyncFunc = asyncFunc;
            ActionText = actionText;
            ToolTip = toolTip;
        }

        /// <summary>
        /// Same as the first overload, except that Display is replaced before the other properties.
        /// </summary>
        public void Update(string display, BackgroundJobStatus status, string statusMessage, Action<IBackgroundJob> action, string actionText, string toolTip)
        {
            Display = display;
            Status = status;
            StatusMessage = statusMessage;
            Action = action;
            AsyncFunc = null; // Clear async func when using sync action
            ActionText = actionText;
            ToolTip = toolTip;
        }
    }
}
