/*
 * Chooses the installer for a product family: the self-updating installer for LandaraSelfUpdate,
 * and the general installer for any other value, including ones not named in the switch.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Design.Deployment;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DesktopAppProductInstallerResolver : IProductInstallerResolver
    {
        private readonly IProductInstaller productInstaller;

        private readonly ISelfUpdatingProductInstaller selfUpdatingProductInstaller;

        public DesktopAppProductInstallerResolver(
            IProductInstaller productInstaller,
            ISelfUpdatingProductInstaller selfUpdatingProductInstaller)
        {
            this.productInstaller = productInstaller;
            this.selfUpdatingProductInstaller = selfUpdatingProductInstaller;
        }

        /// <summary>
        /// Both installers are fixed at construction, so every call for the same family returns the
        /// same instance.
        /// </summary>
        public IProductInstaller Resolve(ProductFamily productFamily)
        {
            switch (productFamily)
            {
                case ProductFamily.LandaraSelfUpdate:
                    return selfUpdatingProductInstaller;
                default:
                    return productInstaller;
            }
        }
    }
}
