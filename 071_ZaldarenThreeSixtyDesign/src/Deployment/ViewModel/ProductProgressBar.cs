/*
 * Exposes one product's progress, visibility, tooltip and queued flag as bindable properties for a
 * WPF view. Progress values come from the product's Progressed event. The other three are
 * recomputed from the product's State once at construction and again whenever a ProductUpdated
 * message for that product arrives through the message dispatcher. Each setter skips equal values,
 * so property-changed notifications fire only on real changes.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf.ViewModel;

namespace Zaldaren.ThreeSixty.Design.Deployment.ViewModel;


using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
public class ProductProgressBar : NotifyPropertyChangedSource, IDisposable, IProgressBar
{
    private bool isQueued;
    private readonly IProduct product;
    private readonly IDisposable productUpdatedSubscription;
    private int value;
    private Visibility visibility;
    private string toolTip;

    public bool IsQueued
    {
        get => isQueued;
        private set
        {
            if (isQueued == value)
            {
                return;
            }

            isQueued = value;
            NotifyPropertyChanged();
        }
    }

    public int Value
    {
        get => value;
        private set
        {
            if (this.value == value)
            {
                return;
            }

            this.value = value;
            NotifyPropertyChanged();
        }
    }

    public Visibility Visibility
    {
        get => visibility;
        private set
        {
            if (visibility == value)
            {
                return;
            }

            visibility = value;
            NotifyPropertyChanged();
        }
    }

    public string ToolTip
    {
        get => toolTip;
        set
        {
            // The comparison is ordinal, so tooltips that differ only in case still count as a
            // change.
            if (string.Equals(toolTip, value, StringComparison.Ordinal))
            {
                return;
            }

            toolTip = value;
            NotifyPropertyChanged();
        }
    }

    public ProductProgressBar(IInstallableProduct product, IMessageDispatcher messageDispatcher)
    {
        this.product = product;
        // Messages are filtered by product equality, so updates for other products are ignored.
        productUpdatedSubscription = messageDispatcher
            .GetObservable<ProductUpdated>()
            .Where(message => product.Equals(message.Product))
            .Subscribe(_ => ProductUpdated());
        // Progress is copied to Value unchanged with no state check, so reports still update Value
        // while the bar is hidden.
        product.Progressed += (_, args) => { ProductProgressed(args.Value); };
        // This initial call makes the bar reflect the current state before any message arrives.
        ProductUpdated();
    }

    public void Dispose()
    {
        // Only the message subscription is disposed here.
        productUpdatedSubscription?.Dispose();
    }

    private void ProductProgressed(int progressPercent)
    {
        Value = progressPercent;
    }

    private void ProductUpdated()
    {
        SetVisibility();
        ToolTip = GetToolTip(product.State);
        IsQueued = product.State.IsQueued();
    }

    private void SetVisibility()
    {
        // Every state must be listed. Transitional states show the bar; Unknown, Installed and
        // Ready hide it; any other value throws, so a new enum member cannot pass unnoticed.
        switch (product.State)
        {
            case ProductState.WaitingToInstall:
            case ProductState.Installing:
            case ProductState.WaitingToDownload:
            case ProductState.Downloading:
            case ProductState.WaitingToUninstall:
            case ProductState.Uninstalling:
                Visibility = Visibility.Visible;
                break;
            case ProductState.Unknown:
            case ProductState.Installed:
            case ProductState.Ready:
                // In WPF, Hidden, unlike Collapsed, keeps the bar's layout space.
                Visibility = Visibility.Hidden;
                break;
            default:
                throw new InvalidOperationException("Add support for the new enum value " +
                                                    product.State.ToHumanReadableString());
        }
    }

    private static string GetToolTip(ProductState productState)
    {
        // Only transitional states get text. Every other state yields an empty string, which the
        // ToolTip setter stores like any other value.
        switch (productState)
        {
            case ProductState.WaitingToUninstall:
                return Resources.WaitingToUninstallDotDotDot;
            case ProductState.Uninstalling:
                return Resources.UninstallingDotDotDot;
            case ProductState.WaitingToInstall:
                return Resources.WaitingToInstallDotDotDot;
            case ProductState.Installing:
                return Resources.InstallingDotDotDot;
            case ProductState.WaitingToDownload:
                return Resources.WaitingToDownloadDotDotDot;
            case ProductState.Downloading:
                return Resources.DownloadingDotDotDot;
            default:
                return string.Empty;
        }
    }
}
