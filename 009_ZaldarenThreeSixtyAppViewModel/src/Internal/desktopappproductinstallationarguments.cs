/*
 * Decides how a product installer runs, applying the same rule to install and uninstall:
 * interactive if the conditions demand it, otherwise passive, otherwise silent.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DesktopAppProductInstallationArguments : global::Zaldaren.ThreeSixty.Common.Deployment.IProductInstallationArguments
    {
        private readonly IProductInstallationConditions productInstallationConditions;

        public DesktopAppProductInstallationArguments(
            IProductInstallationConditions productInstallationConditions)
        {
            this.productInstallationConditions = productInstallationConditions;
        }

        public ProductInstallMode GetInstallArguments(IProduct product)
        {
            return GetArguments(product);
        }

        public ProductInstallMode GetUninstallArguments(IProduct product)
        {
            return GetArguments(product);
        }
        private ProductInstallMode GetArguments(IProduct product)
        {
            // The order sets precedence: a product that needs both an interactive and a passive
            // install runs interactively, and silent is used only when neither condition holds.
            if (productInstallationConditions.RequiresInteractiveInstall(product))
            {
                return ProductInstallMode.Interactive;
            }

            if (productInstallationConditions.RequiresPassiveInstall(product))
            {
                return ProductInstallMode.Passive;
            }

            return ProductInstallMode.Silent;
        }
    }
}
