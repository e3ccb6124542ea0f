/*
 * Creates the conflicting-package handler for a product by passing the product's upgrade code to
 * the aliased static Factory.
 */
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.ThreeSixty.Model;
using ConflictingPackageHandler = Zaldaren.Desktop.InstalledPackages.Factory;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class ConflictingPackageHandlerFactory : global::Zaldaren.ThreeSixty.Common.Deployment.IConflictingPackageHandlerFactory
{
    public IConflictingPackageHandler Create(IProduct product)
    {
        return ConflictingPackageHandler.CreateConflictingPackageHandler(product.UpgradeCode);
    }
}
