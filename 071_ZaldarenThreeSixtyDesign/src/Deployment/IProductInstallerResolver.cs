/*
 * Declares lookup of the installer that handles a given product family.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IProductInstallerResolver
    {
        IProductInstaller Resolve(ProductFamily productFamily);
    }
}
