/*
 * Wraps a plain action and enabled-check as a WPF ICommand. Execute runs the action inside an
 * analytics tracking span, and CanExecute asks the supplied predicate; both ignore the command
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Zaldaren;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// A command designed to call back to code.
    /// </summary>
    public sealed class ActionCommand : ICommand
    {
        private readonly string commandName;
        private readonly Action executeAction;
        private readonly Func<bool> canExecuteAction;

        /// <summary>
        /// Forwarding to CommandManager.RequerySuggested lets WPF re-run CanExecute during its own
        /// requery passes, so this class never raises the event itself.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public ActionCommand(string name, Action execute, Func<bool> canExecute)
        {
            this.commandName = name;
            this.executeAction = execute;
            this.canExecuteAction = canExecute;
        }

        /// <summary>
        /// Tells us if the command expression can be evaluated.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return canExecuteAction.Invoke();
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        public void Execute(object parameter)
        {
            // The tracked command name is this class's namespace plus the given name, e.g. name
            // "Undo" gives "Zaldaren.ClosedCaptionsEditor.Commands.Undo".
            var analyticsUid = Zaldaren.Instances.Analytics.BeginTrack("command", CreateBeginAnalyticsProperties());

            try
            {
                executeAction.Invoke();
            }
            finally
            {
                // Ending the track in finally closes the span even when the action throws, while
                // the exception still propagates.
                Zaldaren.Instances.Analytics.EndTrack(analyticsUid);
            }
        }

        private IDictionary<string, object> CreateBeginAnalyticsProperties()
        {
            return new Dictionary<string, object>
            {
                { "command-name", GetType().Namespace + "." + commandName }
            };
        }
    }
}
