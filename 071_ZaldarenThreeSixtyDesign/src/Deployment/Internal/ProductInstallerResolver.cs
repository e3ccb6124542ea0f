/*
 * Chooses the installer for a product: desktop-app products go to the dedicated desktop installer,
 * and every other family falls back to the general installer. Both installers are supplied once
 * through the constructor.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    internal sealed class ProductInstallerResolver : IProductInstallerResolver
    {
        private readonly IProductInstaller productInstaller;
        private readonly IThreeSixtyDesktopProductInstaller threeSixtyDesktopProductInstaller;

        public ProductInstallerResolver(IProductInstaller productInstaller, IThreeSixtyDesktopProductInstaller threeSixtyDesktopProductInstaller)
        {
            this.productInstaller = productInstaller;
            this.threeSixtyDesktopProductInstaller = threeSixtyDesktopProductInstaller;
        }

        /// <summary>
        /// Any value other than DesktopApp, including values with no named member, reaches the
        /// discard arm, so a newly added family is routed to the general installer unless it gets
        /// its own arm.
        /// </summary>
        public IProductInstaller Resolve(Zaldaren.Model.ProductFamily productFamily)
        {
            return productFamily switch
            {
                Zaldaren.Model.ProductFamily.DesktopApp => this.threeSixtyDesktopProductInstaller,
                _ => productInstaller
            };
        }
    }
}
