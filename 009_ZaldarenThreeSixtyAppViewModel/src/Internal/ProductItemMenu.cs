using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The entries that a product row's menu can hold, each bound to its product: about and what's
/// new pages, uninstall, cancel download, the other versions dialog and update.
/// </summary>
internal sealed class ProductItemMenu : Design.ViewModel.IProductItemMenu
{
    public ProductItemMenu(IProduct product, IUrlHandler urlHandler, IUrls urls, IProducts products,
        IOtherVersionsDialog otherVersionsDialog, IMenuItemFactory menuItemFactory)
    {
        var installableProduct = (IInstallableProduct)product;
        About = menuItemFactory.Create(string.Format(Properties.Resources.AboutX, product.Name), new AboutCommand(urlHandler, urls, product.Family));
        WhatsNew = menuItemFactory.Create(Properties.Resources.WhatsNew, new WhatsNewCommand(urlHandler, urls, product.Family));
        Uninstall = menuItemFactory.Create(string.Format(Properties.Resources.UninstallX, product.Name), new UninstallCommand(installableProduct));
        CancelDownload = menuItemFactory.Create(Properties.Resources.CancelDownload, new CancelDownloadCommand(product, products));
        OtherVersions = menuItemFactory.Create(Properties.Resources.OtherVersions, new Command(() => otherVersionsDialog.Show(product.AllVersions())));
        Update = menuItemFactory.Create(Properties.Resources.Update, new UpdateProductCommand(installableProduct));
        Separator = menuItemFactory.CreateSeparator();
    }

    public IMenuCommand About { get; }
    public IMenuCommand WhatsNew { get; }
    public IMenuCommand Uninstall { get; }
    public IMenuCommand CancelDownload { get; }
    public IMenuCommand OtherVersions { get; }
    public IMenuCommand Update { get; }
    public IMenuItem Separator { get; }
}
