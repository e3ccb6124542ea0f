/*
 * Base for the editor's user commands. It disables a command while media is loading and leaves the
 * remaining enabled check and the actual work to subclasses. Each execution is wrapped in an
 * analytics tracking span named after the concrete type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Zaldaren;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// Custom command implementation that allows delegated execution and decided enabled state.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        protected readonly MediaLoadingState mediaLoadingState;

        public event System.EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        protected abstract void OnExecute(object parameter);

        protected abstract bool CanExecute();

        protected BaseCommand(MediaLoadingState mediaLoadingState)
        {
            this.mediaLoadingState = mediaLoadingState;
        }

        public bool CanExecute(object parameter)
        {
            // A null loading state yields null, which is not true, so the subclass check alone
            // decides; while loading, the subclass check is skipped entirely.
            return mediaLoadingState?.IsLoading != true && CanExecute();
        }

        public void Execute(object parameter)
        {
            var analyticsUid = Zaldaren.Instances.Analytics.BeginTrack("command", CreateBeginAnalyticsProperties());

            try
            {
                OnExecute(parameter);
            }
            finally
            {
                // Runs even if OnExecute throws, so every begun track is ended.
                Zaldaren.Instances.Analytics.EndTrack(analyticsUid);
            }
        }
        
        private IDictionary<string, object> CreateBeginAnalyticsProperties()
        {
            // FullName names the subclass, e.g.
            // "Zaldaren.ClosedCaptionsEditor.Commands.DeleteCaptionCommand".
            return new Dictionary<string, object>
            {
                { "command-name", GetType().FullName }
            };
        }
    }
}
