/*
 * Maps a product to the install mode used when installing it and when uninstalling it.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductInstallationArguments
    {
        ProductInstallMode GetInstallArguments(IProduct product);
        ProductInstallMode GetUninstallArguments(IProduct product);
    }
}
