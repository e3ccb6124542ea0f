/*
 * Presents one desktop product as a list item for the UI, exposing its button, progress bar, menu,
 * logo and status label along with display values derived from the product. The constructor works
 * out the legacy flag and the installed-version tooltip, then subscribes to ProductUpdated
 * messages about this product or its latest counterpart and sends each one to the virtual
 * ProductUpdated hook, which recomputes the tooltip. Equality and ordering defer to the wrapped
 * product. Dispose ends the subscription and disposes the button and the progress bar.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using ApplicationDispatcher;
using Common.Deployment;
using static Common.Deployment.ProductMessages;
using Design.ViewModel;
using Model;
using Properties;
using Wpf.ViewModel;
using IProduct = Model.IProduct;
using IProductItemButton = Design.ViewModel.IProductItemButton;
using ProductFamily = Zaldaren.Model.ProductFamily;

class DesktopProductItem : NotifyPropertyChangedSource, IEquatableProductItem, IDesktopProductItem
{
    const string SettingPublicBetaX64 = "publicbetax64callout";
    protected readonly IProduct product;
    readonly IProductItemButton productItemButton;
    readonly Common.Deployment.IIs32BitEnabledSetting is32BitEnabledSetting;
    /// <summary>
    /// Kept so that Dispose can end the message subscription opened in the constructor.
    /// </summary>
    readonly IDisposable productUpdatedSubscription;

    public ILabel ChannelLabel { get; }
    
    bool isLegacyProduct;

    public DesktopProductItem(
        IProduct product,
        ILatestDesktopProduct latestDesktopProduct,
        ILabel channelLabel,
        IProductItemButton productItemButton,
        IProgressBar progressBar,
        IProductMenuItems productMenuItems,
        IProductItemLogo productItemLogo,
        IMessageDispatcher messageDispatcher,
        IProductStatusLabel productStatusLabel,
        Common.Deployment.IIs32BitEnabledSetting is32BitEnabledSetting)
    {
        this.product = product;
        LatestDesktopProduct = latestDesktopProduct;
        ChannelLabel = channelLabel;
        this.productItemButton = productItemButton;
        this.is32BitEnabledSetting = is32BitEnabledSetting;
        ProgressBar = progressBar;
        ProductMenuItems = productMenuItems;
        ProductItemLogo = productItemLogo;
        ProductStatusLabel = productStatusLabel;

        // Computed once and not recomputed on updates. It needs the 32-bit setting on and an
        // I32-family product, and it excludes architecture-aware products that report X64. So an
        // I32 product reporting X64 gives false.
        IsLegacyProduct = is32BitEnabledSetting.Is32BitEnabled && product.Family == ProductFamily.I32 &&
                          !(product is IArchitectureAwareProduct { PlatformArchitecture: Architecture.X64 } );

        InstalledVersionToolTip = GetInstalledVersionToolTip(product);

        // Messages about the latest desktop product also match, so an update to the newer release
        // refreshes this item too.
        productUpdatedSubscription = messageDispatcher.GetObservable<ProductUpdated>()
            .Where(message => product.Equals(message.Product) || latestDesktopProduct.Equals(message.Product))
            .Subscribe((ProductUpdated _) => ProductUpdated());

        ChannelLabelType = LabelType.Regular;
    }

    public bool IsLegacyProduct {
        get => isLegacyProduct;
        set {
            // An unchanged value returns early, so no change notification is raised.
            if (value == isLegacyProduct) {
                return;
            }

            isLegacyProduct = value;
            NotifyPropertyChanged();
        }
    }

    string installedVersionToolTip;
    public string InstalledVersionToolTip {
        get => installedVersionToolTip;
        private set {
            // Ordinal comparison, and two nulls count as equal, so clearing an already empty
            // tooltip raises nothing.
            if (string.Equals(installedVersionToolTip, value, StringComparison.Ordinal)) {
                return;
            }
            installedVersionToolTip = value;
            NotifyPropertyChanged();
        }
    }

    public IButton Button => productItemButton;
    /// <summary>
    /// Null here; subclasses override it to supply a drop-down menu for the button.
    /// </summary>
    public virtual IMenuItems ButtonMenuItems => null;
    public IProgressBar ProgressBar { get; }
    public IMenuItems ProductMenuItems { get; }
    /// <summary>
    /// Every " x64" is stripped, so "Tool x64" shows as "Tool" and the architecture appears through
    /// SuperscriptText instead.
    /// </summary>
    public string Name => product?.Name.Replace(" x64", string.Empty);

    public string SuperscriptText {
        get {
            // The name check runs first, so a name containing "x64" gives "x64" even for an
            // I32-family product. With the 32-bit setting off, the result is always empty.
            if (is32BitEnabledSetting.Is32BitEnabled && product?.Name.Contains("x64", StringComparison.Ordinal) == true) {
                return "x64";
            }
            if (is32BitEnabledSetting.Is32BitEnabled && product?.Family == ProductFamily.I32) {
                return "x32";
            }
            return string.Empty;
        }
    }

    public IProductItemLogo ProductItemLogo { get; }

    protected ILatestDesktopProduct LatestDesktopProduct { get; }

    public IProductStatusLabel ProductStatusLabel { get; }
    public LabelType ChannelLabelType { get; }

    public void Dispose()
    {
        productUpdatedSubscription?.Dispose();
        productItemButton.Dispose();
        ProgressBar.Dispose();
    }

    public bool Equals(IProduct other)
    {
        return product.Equals(other);
    }

    public int CompareTo(IDesktopProductItem other)
    {
        // The cast means other must be a DesktopProductItem; ordering then follows the wrapped
        // products' own comparison.
        return product.CompareTo(((DesktopProductItem)other).product);
    }

    /// <summary>
    /// Subclasses override this to refresh more state; the base version only rebuilds the tooltip.
    /// </summary>
    protected virtual void ProductUpdated()
    {
        InstalledVersionToolTip = GetInstalledVersionToolTip(product);
    }

    static string GetInstalledVersionToolTip(IProduct product)
    {
        // Null unless the product is Installed or Obsolete and reports an installed version.
        if ((product.State is not (ProductState.Installed or ProductState.Obsolete)) ||
            product.InstalledVersion == null) {
            return null;
        }

        return string.Format(Resources.InstalledVersionToolTipFormat, product.Name, product.InstalledVersion);
    }
}
