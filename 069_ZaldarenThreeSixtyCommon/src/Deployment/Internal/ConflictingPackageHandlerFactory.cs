/*
 * Adapts the static handler factory to the injectable interface, keying each handler by the
 * product's upgrade code.
 */
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal;

internal sealed class ConflictingPackageHandlerFactory : IConflictingPackageHandlerFactory
{
    public IConflictingPackageHandler Create(IProduct product)
    {
        return Factory.CreateConflictingPackageHandler(product.UpgradeCode);
    }
}
