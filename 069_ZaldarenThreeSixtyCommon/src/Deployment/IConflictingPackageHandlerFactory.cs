/*
 * Declares the factory that builds a conflicting-package handler for a given product.
 */
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment;

public interface IConflictingPackageHandlerFactory
{
    IConflictingPackageHandler Create(IProduct product);
}
