/*
 * Installs or uninstalls an installable product asynchronously while reporting integer progress.
 * The version-based and whole-product overloads return a plain Task. The metadata-based and
 * architecture-based overloads return the ProductOperationResult directly. A Completed event also
 * carries a ProductOperationResult.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductInstaller
    {
        event EventHandler<EventArgs<ProductOperationResult>> Completed;
        Task InstallAsync(IInstallableProduct product, Version version, IProgress<int> progress);
        Task<ProductOperationResult> InstallAsync(IInstallableProduct product, IProductMeta meta, IProgress<int> progress);
        Task UninstallAsync(IInstallableProduct product, IProgress<int> progress);
        Task<ProductOperationResult> UninstallAsync(IInstallableProduct product, Architecture architecture, IProgress<int> progress);
    }
}
