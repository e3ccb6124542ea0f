using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using ProductFamily = Zaldaren.Model.ProductFamily;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Builds the list row for a desktop product: Studio gets its launch menu on the button, every
/// other family the plain desktop row. Each row gets its own button, progress bar, menus, status
/// label and logo for the product.
/// </summary>
internal sealed class ProductItemFactory : IProductItemFactory
{
    private readonly ILatestDesktopProduct latestDesktopProduct;
    private readonly Design.ViewModel.DelegateFactories.ProductItemButton productItemButtonFactory;
    private readonly Design.ViewModel.DelegateFactories.ProductProgressBar productProgressBarFactory;
    private readonly Design.ViewModel.DelegateFactories.ProductItemMenu productItemMenuFactory;
    private readonly Design.ViewModel.DelegateFactories.ProductMenuItems productMenuItemsFactory;
    private readonly Design.ViewModel.DelegateFactories.ProductStatusLabel productStatusLabelFactory;
    private readonly IProductItemLogoFactory productItemLogoFactory;
    private readonly StudioButtonMenuFactory studioButtonMenuFactory;
    private readonly IMessageDispatcher messageDispatcher;
    private readonly Common.Deployment.IIs32BitEnabledSetting is32BitEnabledSetting;

    public ProductItemFactory(
        ILatestDesktopProduct latestDesktopProduct,
        Design.ViewModel.DelegateFactories.ProductItemButton productItemButtonFactory,
        Design.ViewModel.DelegateFactories.ProductProgressBar productProgressBarFactory,
        Design.ViewModel.DelegateFactories.ProductItemMenu productItemMenuFactory,
        Design.ViewModel.DelegateFactories.ProductMenuItems productMenuItemsFactory,
        Design.ViewModel.DelegateFactories.ProductStatusLabel productStatusLabelFactory,
        IProductItemLogoFactory productItemLogoFactory,
        StudioButtonMenuFactory studioButtonMenuFactory,
        IMessageDispatcher messageDispatcher,
        Common.Deployment.IIs32BitEnabledSetting is32BitEnabledSetting)
    {
        this.latestDesktopProduct = latestDesktopProduct;
        this.productItemButtonFactory = productItemButtonFactory;
        this.productProgressBarFactory = productProgressBarFactory;
        this.productItemMenuFactory = productItemMenuFactory;
        this.productMenuItemsFactory = productMenuItemsFactory;
        this.productStatusLabelFactory = productStatusLabelFactory;
        this.productItemLogoFactory = productItemLogoFactory;
        this.studioButtonMenuFactory = studioButtonMenuFactory;
        this.messageDispatcher = messageDispatcher;
        this.is32BitEnabledSetting = is32BitEnabledSetting;
    }

    public IEquatableProductItem Create(IProduct product)
    {
        var channelLabel = new ProductChannelLabel(product.Channel);
        var productItemButton = productItemButtonFactory(product);
        var progressBar = productProgressBarFactory(product);
        var productMenuItems = productMenuItemsFactory(product, productItemMenuFactory(product));
        var productItemLogo = productItemLogoFactory.Create(product);
        var productStatusLabel = productStatusLabelFactory(product);

        if (product.Family == ProductFamily.Studio)
        {
            return new StudioProductItem(product, latestDesktopProduct, channelLabel, productItemButton, progressBar,
                productMenuItems, studioButtonMenuFactory.Create(product.Channel), productItemLogo, messageDispatcher,
                productStatusLabel, is32BitEnabledSetting);
        }

        return new DesktopProductItem(product, latestDesktopProduct, channelLabel, productItemButton, progressBar,
            productMenuItems, productItemLogo, messageDispatcher, productStatusLabel, is32BitEnabledSetting);
    }
}
