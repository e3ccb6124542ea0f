/*
 * Maps a product to an install mode by asking the installation conditions, and uses the same mode
 * for both install and uninstall.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal;

internal sealed class ProductInstallationArguments : IProductInstallationArguments
{
    private readonly IProductInstallationConditions productInstallationConditions;

    public ProductInstallationArguments(IProductInstallationConditions productInstallationConditions)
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

    /// <summary>
    /// Interactive takes precedence over passive. A Master-channel product of the Zaldaren family
    /// returns Interactive even though that family needs passive, while a non-Master Rise product
    /// falls through to Quiet.
    /// </summary>
    private ProductInstallMode GetArguments(IProduct product)
    {
        if (productInstallationConditions.RequiresInteractiveInstall(product))
        {
            return ProductInstallMode.Interactive;
        }

        if (productInstallationConditions.RequiresPassiveInstall(product))
        {
            return ProductInstallMode.Passive;
        }

        return ProductInstallMode.Quiet;
    }
}
