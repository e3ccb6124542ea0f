using System;
using System.Windows.Input;
using ElbeLia.Bootstrapper.Application.Views;
using Microsoft.Practices.Prism.PubSubEvents;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// Always enabled; publishes a close event for its view on the aggregator it was given.
/// </summary>
internal sealed class CloseCommand : ICommand
{
    private readonly IEventAggregator aggregator;
    private readonly TopLevelView topLevelView;

    public CloseCommand(IEventAggregator aggregator, TopLevelView topLevelView)
    {
        this.aggregator = aggregator;
        this.topLevelView = topLevelView;
    }

    public event EventHandler CanExecuteChanged
    {
        add { }
        remove { }
    }

    public bool CanExecute(object parameter) => true;

    public void Execute(object parameter) => aggregator.GetEvent<CloseEvent>().Publish(topLevelView);
}
