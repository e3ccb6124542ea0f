/*
 * Coordinates installer runs for products. StartAsync starts the installer process and, for
 * products outside the ThreeSixty family, increments a shared gate that StopAsync decrements
 * before stopping the process. ScheduleAsync marks the product queued and uses a semaphore to let
 * one run through at a time when the installer is a system process. It makes ThreeSixty products
 * wait on the gate, then runs the caller's action with a new installer service and disposes it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

sealed class ProductInstallationScheduler : IProductInstallationScheduler
{
    readonly IInstallerProcess installerProcess;
    readonly IInstallerServiceFactory installerServiceFactory;
    readonly IAsyncGate asyncGate;

    /// <summary>
    /// Single-slot lock that ScheduleAsync takes only when the installer is a system process;
    /// Dispose disposes it and sets it to null.
    /// </summary>
    SemaphoreSlim? installerProcessSemaphore = new(1);
    
    /// <summary>
    /// True while the gate is closed, the same gate ScheduleAsync waits on for ThreeSixty products.
    /// </summary>
    public bool HasQueuedInstallations => !this.asyncGate.IsOpen;
    
    public ProductInstallationScheduler(
        IInstallerProcess installerProcess,
        IInstallerServiceFactory installerServiceFactory,
        IAsyncGate asyncGate)
    {
        this.installerProcess = installerProcess;
        this.installerServiceFactory = installerServiceFactory;
        this.asyncGate = asyncGate;
    }

    public void Dispose()
    {
        this.installerProcessSemaphore?.Dispose();
        this.installerProcessSemaphore = null;
    }

    /// <returns>True if call succeeded</returns>
    public async Task<bool> StartAsync(IProduct product)
    {
        Loggers.ThreeSixtyInstallation.LogEnter(nameof(ProductInstallationScheduler), nameof(StartAsync), product);
        
        var response = await this.installerProcess.StartAsync().ConfigureAwait(false);
        
        Loggers.ThreeSixtyInstallation.LogInformation($"{nameof(ProductInstallationScheduler)}.{nameof(StartAsync)}({product}) IInstallerProcess.Start result={response}");
        // Cancelation returns false without touching the gate; an unlisted enum value raises
        // ArgumentOutOfRangeException.
        switch (response)
        {
            case InstallerProcessStartResult.Failure:
                throw new ServiceNotStartedException();
                
            case InstallerProcessStartResult.Cancelation:
                return false;
                
            case InstallerProcessStartResult.Success:
                // Only products outside the ThreeSixty family count toward the gate, matching the
                // family test in StopAsync.
                if (product.Family != ProductFamily.ThreeSixty)
                {
                    this.asyncGate.Increment();
                }
                return true;
                
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public async Task ScheduleAsync(
        IInstallableProduct product,
        Func<IInstallerService, Task> installationAction,
        ProductInstallOperation operation,
        IProgress<int> progress)
    {
        // Any operation other than Download counts as an install here; for example, Uninstall sets
        // InstallQueued.
        product.State = operation == ProductInstallOperation.Download ? ProductState.DownloadQueued : ProductState.InstallQueued;
            
        // Status is read once and kept, so the finally block releases the semaphore exactly when
        // this call took it, even if the process status changes meanwhile.
        var (_, installerIsSystemProcess) = this.installerProcess.GetStatus();
        
        if (installerIsSystemProcess)
        {
            await this.installerProcessSemaphore!.WaitAsync().ConfigureAwait(false);
        }
            
        try
        {
            // ThreeSixty products wait on the gate that other families' StartAsync and StopAsync
            // calls increment and decrement.
            if (product.Family == ProductFamily.ThreeSixty)
            {
                await this.asyncGate.WaitAsync().ConfigureAwait(false);
            }

            // The using block disposes the service after the action, whether it completes or
            // throws.
            using (var installerService = await this.installerServiceFactory.CreateAsync(progress).ConfigureAwait(false))
            {
                try
                {
                    Loggers.ThreeSixtyInstallation.LogInformation($"{nameof(ProductInstallationScheduler)}.{nameof(ScheduleAsync)}({product}, {operation}) registering for completion callback from installer service");
                    await installationAction(installerService).ConfigureAwait(false);
                }
                catch (TimeoutException exception)
                {
                    Loggers.ThreeSixtyInstallation.LogCritical($"{nameof(ProductInstallationScheduler)}.{nameof(ScheduleAsync)}({product}, {operation}) encountered {nameof(TimeoutException)} {exception}");
                    throw new InstallServiceException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    Loggers.ThreeSixtyInstallation.LogCritical($"{nameof(ProductInstallationScheduler)}.{nameof(ScheduleAsync)}({product}, {operation}) encountered {nameof(Exception)} {exception}");
                    throw;
                }
            }
        }
        finally
        {
            // Runs on every exit, including a failed gate wait or service creation, so a slot
            // taken above is given back; the null check skips the release after Dispose.
            if (installerIsSystemProcess)
            {
                this.installerProcessSemaphore?.Release();
            }
        }
    }

    public Task StopAsync(IProduct product)
    {
        Loggers.ThreeSixtyInstallation.LogEnter(nameof(ProductInstallationScheduler), nameof(StopAsync), product);

        // This decrement pairs with the increment in StartAsync, so it only runs for a
        // non-ThreeSixty product, as the increment does.
        if (product.Family != ProductFamily.ThreeSixty)
        {
            this.asyncGate.Decrement();
        }
        
        return this.installerProcess.StopAsync();
    }
}
