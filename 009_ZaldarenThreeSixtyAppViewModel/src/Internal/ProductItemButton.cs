using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// A product row's action button, following the product's state: Install when it is not
/// installed (through the install button's desktop-app-first rule), Update when an update is
/// offered, a disabled Installed when it is current, and hidden while an operation runs.
/// </summary>
internal sealed class ProductItemButton : ButtonBase, Design.ViewModel.IProductItemButton
{
    private readonly IInstallableProduct product;
    private readonly ProductInstallButton installButton;
    private readonly IDisposable productUpdatedSubscription;

    public ProductItemButton(IProduct product, ILatestDesktopProduct latestDesktopProduct, IAutomaticUpdatesSetting automaticUpdatesSetting,
        ICheckForUpdates checkForUpdates, IWpfLinkMessageBox messageBox, IDispatcher dispatcher, IMessageDispatcher messageDispatcher)
        : base(dispatcher)
    {
        this.product = (IInstallableProduct)product;
        installButton = new ProductInstallButton(this.product.InstallAsync, () => Task.FromResult(true), product.Name,
            latestDesktopProduct, automaticUpdatesSetting, checkForUpdates, messageBox, dispatcher, Visibility.Visible);
        Update();
        productUpdatedSubscription = messageDispatcher.GetObservable<ProductUpdated>()
            .Where(message => product.Equals(message.Product))
            .Subscribe((ProductUpdated _) => Update());
    }

    public override bool CanExecute(object parameter) => product.State == ProductState.NotInstalled || product.State == ProductState.UpdateAvailable;

    public override void Execute(object parameter)
    {
        if (product.State == ProductState.UpdateAvailable)
        {
            product.InstallAsync().ForceExceptionsToForeground();
        }
        else if (product.State == ProductState.NotInstalled)
        {
            installButton.Execute(parameter);
        }
    }

    public void Dispose() => productUpdatedSubscription.Dispose();

    private void Update()
    {
        switch (product.State)
        {
            case ProductState.NotInstalled:
                Text = Design.Properties.Resources.Install;
                Visibility = Visibility.Visible;
                break;
            case ProductState.UpdateAvailable:
                Text = Properties.Resources.Update;
                Visibility = Visibility.Visible;
                break;
            case ProductState.UpdateLatest:
            case ProductState.Installed:
                Text = Design.Properties.Resources.Installed;
                Visibility = Visibility.Visible;
                break;
            default:
                Visibility = Visibility.Collapsed;
                break;
        }

        NotifyCanExecuteChanged();
    }
}
