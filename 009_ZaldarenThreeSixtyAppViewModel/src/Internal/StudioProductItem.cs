/*
 * A desktop product item that adds a button drop-down menu on top of DesktopProductItem, which
 * receives every other constructor argument. The menu is offered only while the product is not
 * installed or fully installed, and change notification keeps bindings in step as the state moves.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf.ViewModel;

internal sealed class StudioProductItem : DesktopProductItem
{
    private readonly Design.ViewModel.IMenuItems buttonMenuItems;

    public override Design.ViewModel.IMenuItems ButtonMenuItems
    {
        get
        {
            // Any state other than these two yields null, which leaves the button with no menu.
            if (product.State != ProductState.NotInstalled && product.State != ProductState.InstallComplete)
            {
                return null;
            }

            return buttonMenuItems;
        }
    }

    public StudioProductItem(IProduct product, ILatestDesktopProduct latestDesktopProduct, ILabel channelLabel, IProductItemButton productItemButton, IProgressBar progressBar, IProductMenuItems productMenuItems, IMenuItems buttonMenuItems, IProductItemLogo productItemLogo, IMessageDispatcher messageDispatcher, IProductStatusLabel productStatusLabel, Common.Deployment.IIs32BitEnabledSetting is32BitEnabledSetting)
        : base(product, latestDesktopProduct, channelLabel, productItemButton, progressBar, productMenuItems, productItemLogo, messageDispatcher, productStatusLabel, is32BitEnabledSetting)
    {
        this.buttonMenuItems = buttonMenuItems;
    }

    protected override void ProductUpdated()
    {
        base.ProductUpdated();
        // ButtonMenuItems depends on product.State, so it has to be announced again after each
        // product update, or a bound view would keep showing the earlier menu.
        OnPropertyChanged(nameof(ButtonMenuItems));
    }
}
