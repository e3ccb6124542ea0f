/*
 * Menu entry whose label follows the network environment observable, offering the environment the
 * app is not currently using. The label is null until the observable first emits. A change
 * notification is raised for Text only when the value differs, so repeated emissions of the same
 * setting stay silent.
 */
using System;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class ChangeEnvironmentMenuCommand : MenuCommandBase, IDisposable
{
    private string text;
    private readonly IDisposable networkEnvironmentObservableSubscription;

    public override string Text => text;

    public string InternalText
    {
        get => text;
        private set
        {
            if (Equals(text, value)) return;

            text = value;
            NotifyPropertyChanged(nameof(Text));
        }
    }

    public override ICommand Command { get; }

    public override bool IsEnabled { get; }
    
    public ChangeEnvironmentMenuCommand(
        IObservable<INetworkEnvironment> networkEnvironmentSettingsObservable,
        IApplicationState applicationState)
    {
        // The subscription is held until Dispose, and every emission rewrites the label.
        networkEnvironmentObservableSubscription =
            networkEnvironmentSettingsObservable.Subscribe(networkEnvironment =>
                 {
                     if (networkEnvironment.UseStage)
                     {
                         InternalText = SwitchToProd;
                     }
                     else
                     {
                         InternalText = SwitchToStage;
                     }
                 });

        IsEnabled = true;

        // The command does not change the environment itself; it only calls SignOutAsync with
        // three fixed flags defined by IApplicationState.
        Command = new AsyncCommand(async () =>
                                   {
                                       await applicationState.SignOutAsync(true, false, true)
                                                             .ConfigureAwait(false);
                                   });
    }

    public void Dispose()
    {
        networkEnvironmentObservableSubscription.Dispose();
    }

    private const string SwitchToProd = "Switch to Prod";
    private const string SwitchToStage = "Switch to Stage";
}
