/*
 * Returns an IConflictingPackageHandler for the product passed to Create.
 */
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    interface IConflictingPackageHandlerFactory
    {
        IConflictingPackageHandler Create(IProduct product);
    }
}
