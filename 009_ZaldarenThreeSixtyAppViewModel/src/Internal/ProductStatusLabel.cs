namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Reactive.Linq;
using ApplicationDispatcher;
using Common.Deployment;
using static Common.Deployment.ProductMessages;
using Model;
using DesignResources = Design.Properties.Resources;

/// <summary>
/// The status line under a product row: what is happening to the product now (waiting, downloading,
/// installing, uninstalling), else the failed operation as an error, else nothing. It is read again
/// on each ProductUpdated message for the product and when the update snooze changes.
/// </summary>
internal sealed class ProductStatusLabel : NotifyPropertyChangedSource, Design.ViewModel.IProductStatusLabel, IDisposable
{
    private readonly IProduct product;
    private readonly Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates;
    private readonly IDisposable productUpdatedSubscription;

    public ProductStatusLabel(IProduct product, Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates, IMessageDispatcher messageDispatcher)
    {
        this.product = product;
        this.snoozeProductUpdates = snoozeProductUpdates;
        snoozeProductUpdates.SettingUpdated += OnSnoozeSettingUpdated;
        productUpdatedSubscription = messageDispatcher.GetObservable<ProductUpdated>()
            .Where(message => product.Equals(message.Product))
            .Subscribe((ProductUpdated _) => NotifyPropertiesChanged(nameof(Text), nameof(IsError), nameof(AreUpdatesPaused)));
    }

    private ProductOperation FailedOperation => (product as IInstallableProduct)?.FailedOperation ?? ProductOperation.None;

    public string Text
    {
        get
        {
            switch (product.State)
            {
                case ProductState.DownloadQueued:
                case ProductState.WaitingToDownload:
                    return DesignResources.WaitingToDownloadDotDotDot;
                case ProductState.Downloading:
                    return DesignResources.DownloadingDotDotDot;
                case ProductState.InstallQueued:
                case ProductState.WaitingToInstall:
                    return DesignResources.WaitingToInstallDotDotDot;
                case ProductState.Installing:
                case ProductState.Updating:
                    return DesignResources.InstallingDotDotDot;
                case ProductState.UninstallQueued:
                case ProductState.WaitingToUninstall:
                    return DesignResources.WaitingToUninstallDotDotDot;
                case ProductState.Uninstalling:
                    return DesignResources.UninstallingDotDotDot;
            }

            if (IsError)
            {
                return FailedOperation.GetSingleProductFailedDescription(product.Name);
            }

            return AreUpdatesPaused ? DesignResources.UpdatesPaused : string.Empty;
        }
    }

    public bool IsError => FailedOperation != ProductOperation.None;

    public bool AreUpdatesPaused => product.State == ProductState.UpdateAvailable && snoozeProductUpdates.AreUpdatesSnoozed;

    public void Dispose()
    {
        snoozeProductUpdates.SettingUpdated -= OnSnoozeSettingUpdated;
        productUpdatedSubscription.Dispose();
    }

    private void OnSnoozeSettingUpdated(object sender, EventArgs e) => NotifyPropertiesChanged(nameof(Text), nameof(AreUpdatesPaused));
}
