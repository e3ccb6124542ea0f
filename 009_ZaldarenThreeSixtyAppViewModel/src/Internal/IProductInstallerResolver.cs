/*
 * Picks the product installer to use for a product family.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductInstallerResolver
    {
        IProductInstaller Resolve(ProductFamily productFamily);
    }
}
