using System;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Installs one product version. The desktop app must be current first: the update check runs
/// once if it has not run yet, and while a desktop app update is offered the button installs that
/// update instead (at once when automatic updates are on, else when the user agrees).
/// The pre-install action may stop the install by returning false.
/// </summary>
internal sealed class ProductInstallButton : AsyncButtonBase
{
    private readonly Func<Task> installAction;
    private readonly Func<Task<bool>> preInstallAction;
    private readonly string productName;
    private readonly ILatestDesktopProduct latestDesktopProduct;
    private readonly IAutomaticUpdatesSetting automaticUpdatesSetting;
    private readonly ICheckForUpdates checkForUpdates;
    private readonly IWpfLinkMessageBox messageBox;

    public ProductInstallButton(Func<Task> installAction, Func<Task<bool>> preInstallAction, string productName,
        ILatestDesktopProduct latestDesktopProduct, IAutomaticUpdatesSetting automaticUpdatesSetting,
        ICheckForUpdates checkForUpdates, IWpfLinkMessageBox messageBox, IDispatcher dispatcher, Visibility visibility)
        : base(dispatcher)
    {
        this.installAction = installAction;
        this.preInstallAction = preInstallAction;
        this.productName = productName;
        this.latestDesktopProduct = latestDesktopProduct;
        this.automaticUpdatesSetting = automaticUpdatesSetting;
        this.checkForUpdates = checkForUpdates;
        this.messageBox = messageBox;
        Text = Design.Properties.Resources.Install;
        Visibility = visibility;
    }

    protected override async Task ExecuteAsync(object parameter)
    {
        if (!checkForUpdates.WasRun)
        {
            await checkForUpdates.CheckForUpdatesAsync().ConfigureAwait(true);
        }

        if (latestDesktopProduct.State == ProductState.UpdateAvailable)
        {
            if (automaticUpdatesSetting.IsAutomaticUpdatesEnabled
                || messageBox.Show(Properties.Resources.UpdateRequired, string.Format(Properties.Resources.UpdateBeforeInstalling, productName), LinkMessageBoxButtons.YesNo) == true)
            {
                await latestDesktopProduct.InstallAsync().ConfigureAwait(false);
            }
            return;
        }

        if (!await preInstallAction().ConfigureAwait(true))
        {
            return;
        }

        await installAction().ConfigureAwait(false);
    }
}
