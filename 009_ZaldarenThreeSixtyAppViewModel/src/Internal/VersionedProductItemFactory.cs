/*
 * Builds a versioned product item for one release of a product, named by the release's publish
 * date. Each item gets a ProductInstallButton that installs exactly that release's version. The
 * button also receives the caller's pre-install action and the shared latest desktop product,
 * automatic-updates setting, update check, message box and dispatcher. The button is hidden when
 * the release's version equals the product's installed version, and visible for every other
 * release.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
    internal sealed class VersionedProductItemFactory : IVersionedProductItemFactory
    {
        private readonly Doubles.Windows.Threading.IDispatcher dispatcher;
        private readonly ILatestDesktopProduct latestDesktopProduct;
        private readonly IAutomaticUpdatesSetting automaticUpdatesSetting;
        private readonly ICheckForUpdates checkForUpdates;
        private readonly IWpfLinkMessageBox messageBox;
        private readonly IUrlHandler urlHandler;

        public VersionedProductItemFactory
        (
            Doubles.Windows.Threading.IDispatcher dispatcher,
            ILatestDesktopProduct latestDesktopProduct,
            IAutomaticUpdatesSetting automaticUpdatesSetting,
            ICheckForUpdates checkForUpdates,
            IWpfLinkMessageBox messageBox,
            IUrlHandler urlHandler
        )
        {
            this.dispatcher = dispatcher;
            this.latestDesktopProduct = latestDesktopProduct;
            this.automaticUpdatesSetting = automaticUpdatesSetting;
            this.checkForUpdates = checkForUpdates;
            this.messageBox = messageBox;
            this.urlHandler = urlHandler;
        }

        public IVersionedProductItem Create
        (
            IInstallableProduct product,
            IProductRelease productRelease,
            IProductItemLogo productItemLogo,
            Func<Task<bool>> preInstallAction
        )
        {
            // The item name is PublishedAt formatted with the ReleaseDateFormat resource, so items
            // differ by date rather than by product name. The install lambda captures
            // productRelease.Version, so clicking installs that release and not the latest one.
            // The product name still goes to the button.
            return new VersionedProductItem
            (
                productRelease.PublishedAt.ToString(Resources.ReleaseDateFormat),
                productItemLogo,
                new ProductInstallButton
                (
                    async () => await product.InstallAsync(productRelease.Version).ConfigureAwait(false),
                    preInstallAction,
                    product.Name,
                    latestDesktopProduct,
                    automaticUpdatesSetting,
                    checkForUpdates,
                    messageBox,
                    dispatcher,
                    product.InstalledVersion == productRelease.Version ? Visibility.Collapsed : Visibility.Visible
                ),
                productRelease.Version,
                productRelease.ReleaseNotesUri,
                urlHandler
            );
        }
    }
}
