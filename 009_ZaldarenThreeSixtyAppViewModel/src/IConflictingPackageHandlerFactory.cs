/*
 * Builds an IConflictingPackageHandler for the product passed to Create.
 */
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IConflictingPackageHandlerFactory
{
    IConflictingPackageHandler Create(IProduct product);
}
