/*
 * Dispatches WPF routed CanExecute and Executed events to the CommandBase registered for the
 * event's command instance. The constructor keys each command by its RoutedCommand, so two
 * commands that share one instance make Dictionary.Add throw. Events for unregistered commands
 * return without touching the args. The Boolean result of execution is discarded.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Collections.Generic;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class CommandRouter
    {
        private readonly Dictionary<ICommand, CommandBase> commandsByInstance = new();

        public CommandRouter(params CommandBase[] commands) =>
            commands.ForEach((CommandBase command) => this.commandsByInstance.Add(command.RoutedCommand, command));

        [SuppressMessage("Declaration", "IDE0002:Name can be simplified", Justification = "Renders as static call.")]
        public void RouteCanExecute(CanExecuteRoutedEventArgs e)
        {
            if (!this.commandsByInstance.TryGetValue(e.Command, out var command))
                return;

            e.CanExecute = command.CanExecute(e);
        }

        [SuppressMessage("Declaration", "IDE0002:Name can be simplified", Justification = "Renders as static call.")]
        public async Task RouteExecutedAsync(ExecutedRoutedEventArgs e)
        {
            if (!this.commandsByInstance.TryGetValue(e.Command, out var command))
                return;

            await command.ExecuteAsync(e).ConfigureAwait(true);
        }
    }
}
