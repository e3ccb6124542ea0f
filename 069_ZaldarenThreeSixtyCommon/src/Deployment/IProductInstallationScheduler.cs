/*
 * Declares a per-product installation contract: ScheduleAsync takes a delegate handed an
 * IInstallerService, plus the operation kind and an integer progress sink, while StartAsync and
 * StopAsync take the product.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Serilog;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IProductInstallationScheduler
    {
        bool HasQueuedInstallations { get; }
        Task<bool> StartAsync(IProduct product);
        Task ScheduleAsync(IInstallableProduct product, Func<IInstallerService, Task> installationAction, ProductInstallOperation operation, IProgress<int> progress);
        Task StopAsync(IProduct product);
    }
}
