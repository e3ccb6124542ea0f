/*
 * Connects closing and command plumbing to Prism. CloseCommand publishes a CloseEvent carrying its
 * view on an event aggregator, and each subscriber to that event decides what closing means.
 * DelegateCommandFactory hands out Prism delegate commands behind the IDelegateCommand wrapper.
 * The static Events class holds a process-wide aggregator that stays null until Initialize runs.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using Zaldaren.Bootstrapper.Application.Views;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class CloseEvent : PubSubEvent<TopLevelView>
    {
    }

    internal sealed class CloseCommand : System.Windows.Input.ICommand
    {
        private readonly IEventAggregator aggregator;
        private readonly TopLevelView topLevelView;

        public CloseCommand(IEventAggregator aggregator, TopLevelView topLevelView)
        {
            this.aggregator = aggregator;
            this.topLevelView = topLevelView;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Every subscriber receives the TopLevelView given at construction; the parameter is
            // ignored.
            aggregator.GetEvent<CloseEvent>().Publish(topLevelView);
        }

        public event System.EventHandler CanExecuteChanged;
    }

    internal sealed class DelegateCommandFactory : IDelegateCommandFactory
    {
        public IDelegateCommand Create(System.Action executeMethod, System.Func<bool> canExecuteMethod)
        {
            return new DelegateCommandWrapper(new Microsoft.Practices.Prism.Commands.DelegateCommand(executeMethod, canExecuteMethod));
        }
    }

    internal sealed class DelegateCommandWrapper : IDelegateCommand
    {
        private readonly Microsoft.Practices.Prism.Commands.DelegateCommand delegateCommand;

        public DelegateCommandWrapper(Microsoft.Practices.Prism.Commands.DelegateCommand delegateCommand)
        {
            this.delegateCommand = delegateCommand;
        }

        public bool CanExecute(object parameter)
        {
            // Goes through the ICommand interface so the object parameter is passed on.
            return ((System.Windows.Input.ICommand)this.delegateCommand).CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            ((System.Windows.Input.ICommand)this.delegateCommand).Execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            this.delegateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Handlers attach to the wrapped command, so RaiseCanExecuteChanged reaches subscribers
        /// added through this wrapper.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
        {
            add
            {
                this.delegateCommand.CanExecuteChanged += value;
            }
            remove
            {
                this.delegateCommand.CanExecuteChanged -= value;
            }
        }
    }

    internal static class Events
    {
        public static IEventAggregator Aggregator { get; private set; }

        public static void Initialize()
        {
            // Calling this again replaces the aggregator, and subscriptions made on the old one do
            // not receive events published on the new one.
            Aggregator = new EventAggregator();
        }
    }
}
