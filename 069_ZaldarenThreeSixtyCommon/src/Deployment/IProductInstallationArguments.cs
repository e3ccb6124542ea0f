/*
 * Gives the install mode to use for installing or for uninstalling a given product.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IProductInstallationArguments
    {
        ProductInstallMode GetInstallArguments(IProduct product);
        ProductInstallMode GetUninstallArguments(IProduct product);
    }
}
