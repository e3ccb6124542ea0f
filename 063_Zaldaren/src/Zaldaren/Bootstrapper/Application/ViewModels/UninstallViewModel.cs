using System;
using System.Globalization;
using System.Windows.Input;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zaldaren.Bootstrapper.Application.Models;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    /// <summary>
    /// Uninstall page: checks whether the product is still running before planning an uninstall.
    /// </summary>
    internal sealed class UninstallViewModel : BindableBase, IViewModelBase
    {
        private readonly IModel model;

        public UninstallViewModel(IMainViewModel mainViewModel, IModel model, ISystemSounds systemSounds, IDelegateCommandFactory delegateCommandFactory)
        {
            this.model = model;
            UninstallCommand = delegateCommandFactory.Create(() =>
                {
                    // A running copy blocks planning; the user gets a sound and a warning and may
                    // retry after closing it.
                    if (model.IsApplicationRunning)
                    {
                        systemSounds.PlaySound(SystemSound.Asterisk);
                        OnShowWarning?.Invoke(this, new WarningMessageEventArgs(
                            string.Format(CultureInfo.CurrentCulture, Properties.Resources.ApplicationRunningFormat, model.ApplicationName)));
                    }
                    else
                    {
                        model.PlanAction(LaunchAction.Uninstall);
                    }
                },
                () => mainViewModel.State == InstallState.Present);
            CancelCommand = delegateCommandFactory.Create(mainViewModel.Close, () => mainViewModel.State != InstallState.Cancelled);
        }

        public event EventHandler<WarningMessageEventArgs> OnShowWarning;

        public ICommand CancelCommand { get; }

        public string Description => string.Format(CultureInfo.CurrentCulture, Properties.Resources.UninstallDescriptionFormat, model.ApplicationName);

        public string Title => string.Format(CultureInfo.CurrentCulture, Properties.Resources.UninstallTitleFormat, model.ApplicationName);

        public ICommand UninstallCommand { get; }
    }
}
