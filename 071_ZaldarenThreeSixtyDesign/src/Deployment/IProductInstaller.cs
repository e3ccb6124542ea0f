/*
 * Declares asynchronous install and uninstall of a product with integer progress reports, a
 * Completed event carrying a ProductOperationResult, and a flag for whether freezing is supported.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IProductInstaller
    {
        event EventHandler<EventArgs<ProductOperationResult>> Completed;

        bool SupportsFreezing { get; }

        /// <summary>
        /// The two install overloads take different targets: this one takes a Version and returns a
        /// bare Task, while the next takes product metadata and returns a ProductOperationResult.
        /// </summary>
        Task InstallAsync(IInstallableProduct product, Version version, IProgress<int> progress);

        Task<ProductOperationResult> InstallAsync(IInstallableProduct product, IProductMeta meta, IProgress<int> progress);

        Task UninstallAsync(IInstallableProduct product, IProgress<int> progress);

        Task<ProductOperationResult> UninstallAsync(IInstallableProduct product, Architecture architecture, IProgress<int> progress);
    }
}
