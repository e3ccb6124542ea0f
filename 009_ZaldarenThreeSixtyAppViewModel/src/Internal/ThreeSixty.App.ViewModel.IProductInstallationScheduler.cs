/*
 * Contract for scheduling installer work: start and stop the installer process per product, queue
 * an action that receives an IInstallerService with progress, report whether installations are
 * queued, and dispose.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    interface IProductInstallationScheduler : IDisposable
    {
        bool HasQueuedInstallations { get; }
        Task<bool> StartAsync(IProduct product);
        Task ScheduleAsync(IInstallableProduct product, Func<IInstallerService, Task> installationAction, ProductInstallOperation operation, IProgress<int> progress);
        Task StopAsync(IProduct product);
    }
}
