/*
 * Contract for a product that installs asynchronously, at the latest or a given version, and
 * uninstalls, with integer progress events and the operation that failed.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IInstallableProduct : IProduct
    {
        event EventHandler<EventArgs<int>> Progressed;

        ProductOperation FailedOperation { get; }
        Task InstallAsync();
        Task InstallAsync(Version version);
        Task UninstallAsync();
    }
}
