/*
 * Backs the uninstall page with a title, description and two commands built by the delegate
 * command factory. The uninstall command first checks whether the application is running: if so it
 * plays the asterisk sound and raises OnShowWarning with a formatted message, otherwise it asks
 * the model to plan an uninstall. Both commands decide whether they can run from the main view
 * model's State.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using ElbeLia.Bootstrapper.Application.Models;
using ElbeLia.Bootstrapper.Application.Properties;
using Microsoft.Practices.Prism.Mvvm;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

#nullable enable

internal sealed class UninstallViewModel : BindableBase, IViewModelBase
{
    private readonly IModel? _model;

    public UninstallViewModel(
        IMainViewModel mainViewModel,
        IModel model,
        ISystemSounds systemSounds,
        IDelegateCommandFactory delegateCommandFactory)
    {
        _model = model;

        // Runs only while the main view model reports the product as Present.
        UninstallCommand = delegateCommandFactory.Create((Action)(() =>
            {
                if (model.IsApplicationRunning)
                {
                    systemSounds.PlaySound(SystemSound.Asterisk);
                    NotifyOnShowWarning(string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ApplicationRunningFormat,
                        model.ApplicationName));
                }
                else
                {
                    // Only the planning step is started here.
                    model.PlanAction(LaunchAction.Uninstall);
                }
            }),
            (Func<bool>)(() => mainViewModel.State == InstallState.Present));

        // Enabled in every state except Cancelled, and runs the main view model's Close.
        CancelCommand = delegateCommandFactory.Create(
            (Action)mainViewModel.Close,
            (Func<bool>)(() => mainViewModel.State != InstallState.Cancelled));
    }

    /// <summary>
    /// The warning is dropped when nobody subscribes, because NotifyOnShowWarning uses a
    /// null-conditional invoke.
    /// </summary>
    public event EventHandler<WarningMessageEventArgs>? OnShowWarning;

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Both texts are formatted with the current culture on every read, so a culture change shows
    /// on the next binding refresh.
    /// </summary>
    public string Description =>
        string.Format(
            CultureInfo.CurrentCulture,
            Resources.UninstallDescriptionFormat,
            _model!.ApplicationName);

    public string Title =>
        string.Format(
            CultureInfo.CurrentCulture,
            Resources.UninstallTitleFormat,
            _model!.ApplicationName);

    public ICommand UninstallCommand { get; }

    private void NotifyOnShowWarning(string warningMessage)
    {
        OnShowWarning?.Invoke(this, new WarningMessageEventArgs(warningMessage));
    }
}
