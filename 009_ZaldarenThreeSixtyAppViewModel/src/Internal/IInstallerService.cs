/*
 * Runs an installer operation on a file path, either for an IProduct or for an explicit family,
 * channel and architecture; both overloads take the operation, the mode and whether to wait for
 * completion, and the service is disposable.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    interface IInstallerService : IDisposable
    {
        Task ExecuteAsync(
            string filePath,
            IProduct product,
            ProductInstallOperation operation,
            ProductInstallMode mode,
            bool waitForCompletion);

        Task ExecuteAsync(
            string filePath,
            ProductFamily family,
            ProductChannel channel,
            Architecture architecture,
            ProductInstallOperation operation,
            ProductInstallMode mode,
            bool waitForCompletion);
    }
}
