/*
 * Coordinates the installer process with product install and uninstall work through an async gate
 * that acts as a counter. Starting a non-Base product increments the gate and stopping it
 * decrements it, so the gate stays closed while any such product is between start and stop. Base
 * product actions wait for the gate to open before they create an installer service, so they run
 * only after all started non-Base products have stopped. Failures are logged as errors on the
 * current logging activity and rethrown, with installer timeouts wrapped in
 * InstallServiceException.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Threading;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class ProductInstallationScheduler :
        IProductInstallationScheduler
    {
        private readonly IInstallerProcess installerProcess;
        private readonly IInstallerServiceFactory installerServiceFactory;
        private readonly IAsyncGate asyncGate;
        private readonly ILogger logger;

        /// <summary>
        /// True while at least one non-Base product has started and not yet stopped.
        /// </summary>
        public bool HasQueuedInstallations => !asyncGate.IsOpen;

        public ProductInstallationScheduler(IInstallerProcess installerProcess,
                                            IInstallerServiceFactory installerServiceFactory,
                                            IAsyncGate asyncGate,
                                            ILogger logger)
        {
            this.installerProcess = installerProcess;
            this.installerServiceFactory = installerServiceFactory;
            this.asyncGate = asyncGate;
            this.logger = logger;
        }

        /// <summary>
        /// Returns true when the installer process is running and false when an old version was
        /// killed; a failed start throws ServiceNotStartedException.
        /// </summary>
        public async Task<bool> StartAsync(IProduct product)
        {
            using LoggerActivity activity = logger.StartActivity(messageTemplate: "Acquire installer service for {Product}",
                                                                 product);

            try
            {
                InstallerProcessStartResult serviceStartResult = await installerProcess.StartAsync()
                                                                                        .ConfigureAwait(false);

                logger.Information(messageTemplate: "Installer service acquisition returned {Result}",
                                   serviceStartResult);

                switch (serviceStartResult)
                {
                    case InstallerProcessStartResult.Failure:
                        throw new ServiceNotStartedException();
                    case InstallerProcessStartResult.KillOldVersionSucceeded:
                        return false;
                    case InstallerProcessStartResult.EnsureRunningSucceeded:
                        // For example, starting two non-Base products without stopping either
                        // leaves the gate incremented twice, and both need StopAsync before a Base
                        // product can proceed.
                        if (product.Family != ProductFamily.Base)
                        {
                            // We don't want to schedule install operations for the Base product.
                            asyncGate.Increment();
                        }

                        return true;
                    default:
                        // Any result value not covered above is treated as an error rather than a
                        // silent success.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without marking the activity as an error.
                throw;
            }
            catch (Exception exception)
            {
                activity.Complete(level: Serilog.Events.LogEventLevel.Error,
                                         exception: exception);

                throw;
            }
        }

        public async Task ScheduleAsync(IInstallableProduct product,
                                        Func<IInstallerService, Task> installationAction,
                                        ProductInstallOperation operation,
                                        IProgress<int> progress)
        {
            // The product state changes before any waiting, so a Base product shows Updating or
            // Uninstalling while it is queued behind the gate; any operation other than Update
            // counts as uninstalling.
            product.State = operation == ProductInstallOperation.Update
                                ? ProductState.Updating
                                : ProductState.Uninstalling;

            // Only the Base product waits here; others go straight on and rely on having
            // incremented the gate in StartAsync.
            if (product.Family == ProductFamily.Base)
            {
                await asyncGate.WaitAsync()
                               .ConfigureAwait(false);
            }

            using IInstallerService installerService = await installerServiceFactory.CreateAsync(progress)
                                                                                    .ConfigureAwait(false);

            // Fetched before the logging activity starts so the activity's message can include it.
            InstallerServiceDiagnosticInformation diagnosticInformation = await installerService.GetDiagnosticInformationAsync()
                                                                                                .ConfigureAwait(false);

            using LoggerActivity activity = logger.StartActivity(messageTemplate: "Execute installer action for {Product} ({Operation}, {DiagnosticInformation})",
                                                                 product,
                                                                 operation,
                                                                 diagnosticInformation);

            try
            {
                // The caller's action does the actual work against the installer service, which is
                // disposed when this method returns.
                await installationAction(installerService)
                   .ConfigureAwait(false);
            }
            catch (TimeoutException exception)
            {
                // Timeouts are turned into InstallServiceException, keeping the original as the
                // inner exception; every other exception is rethrown unchanged.
                activity.Complete(level: Serilog.Events.LogEventLevel.Error,
                                         exception: exception);

                throw new InstallServiceException(message: exception.Message,
                                              innerException: exception);
            }
            catch (Exception exception)
            {
                activity.Complete(level: Serilog.Events.LogEventLevel.Error,
                                         exception: exception);
                throw;
            }
        }

        /// <summary>
        /// Pairs with StartAsync: only a non-Base product opens the gate one step, as only its
        /// start closed it.
        /// </summary>
        public Task StopAsync(IProduct product)
        {
            logger.Information("Releasing installer service for {Product}", product);

            if (product.Family != ProductFamily.Base)
            {
                asyncGate.Decrement();
            }

            // The installer process is stopped for every product family, including Base.
            return installerProcess.StopAsync();
        }
    }
}
