/*
 * Starts, shares and stops the installer service process for any number of in-app clients.
 * StartAsync and StopAsync run one at a time under a semaphore and keep a client count. A start
 * either joins a service that already signals it is running, or launches the executable and waits
 * for its initialize event. The stop that brings the count to zero asks the service over RPC to
 * exit, and kills a held process only if that request fails. Status comes from the shared named
 * events; diagnostics and log deletion use short-lived RPC connections.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService.Internal
{
    using Serilog.Core.Enrichers;

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using Zaldaren.Doubles.Diagnostics;
    using Zaldaren.Doubles.Threading;
    using Zaldaren.Utility;

    using Serilog;
    using SerilogTracing;

    internal sealed class InstallerProcess : IInstallerProcess
    {
        /// <summary>
        /// The Win32 code for an operation cancelled by the user, raised when the launch is
        /// declined; it maps to UserCancelledElevation.
        /// </summary>
        private const int ERROR_CANCELLED = 1223;

        /// <summary>
        /// The limit for each wait on the initialize event, both when probing status and after a
        /// launch.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private const string StorylineFileName = "Storyline 360 Installer Service.exe";
        private const string ThreeSixtyFileName = "Zaldaren 360 Installer Service.exe";

        /// <summary>
        /// Guards ClientCount and installerServiceProcess across StartAsync and StopAsync.
        /// </summary>
        private readonly SemaphoreSlim processSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Set only when this instance launched the service, so a joined service has no handle here
        /// and cannot be force-killed.
        /// </summary>
        private IProcess installerServiceProcess;

        private readonly IProcessFactory processFactory;
        private readonly IInstallerServiceConfiguration installerServiceConfiguration;
        private readonly IInstallerServiceWaitHandleFactory waitHandleFactory;
        private readonly IInstallerApplicationFactory installerApplicationFactory;
        private readonly ILogger logger;

        /// <summary>
        /// Counts balanced Start/Stop pairs; RemoveClient throws if the count drops below zero.
        /// </summary>
        public int ClientCount { get; private set; }

        public InstallerProcess(
            IProcessFactory processFactory,
            IInstallerServiceConfiguration installerServiceConfiguration,
            IInstallerServiceWaitHandleFactory waitHandleFactory,
            IInstallerApplicationFactory installerApplicationFactory,
            ILogger logger)
        {
            this.processFactory = processFactory;
            this.installerServiceConfiguration = installerServiceConfiguration;
            this.waitHandleFactory = waitHandleFactory;
            this.installerApplicationFactory = installerApplicationFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Releases only the semaphore and the process handle; the service itself is neither asked
        /// to exit nor killed.
        /// </summary>
        public void Dispose()
        {
            processSemaphore.Dispose();
            installerServiceProcess?.Dispose();
            installerServiceProcess = null;
        }

        public async Task<InstallerProcessStartResult> StartAsync()
        {
            using var activity = logger.StartActivity("Acquire installer service client");
            await processSemaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                LogClientCount();
                // Checked inside the semaphore, so two concurrent starts cannot both decide to
                // launch. The check can hold the lock for the open retries plus the ten-second
                // wait.
                var status = GetStatus();

                if (status.IsRunning)
                {
                    logger.Information("Detected installer service process already running.");
                    await AddClientAsync().ConfigureAwait(false);
                    logger.Information("Installer service process ready (StartedNewProcess: {StartedNewProcess})", false);
                    return InstallerProcessStartResult.Success;
                }

                // No responding service, so launch one; the semaphore stays held until the new
                // process is ready or has failed.
                return await TryStartNewAsync().ConfigureAwait(false);
            }
            finally
            {
                processSemaphore.Release();
            }
        }

        public async Task StopAsync()
        {
            using var activity = logger.StartActivity("Release installer service client");
            await processSemaphore.WaitAsync().ConfigureAwait(false);

            try
            {
                // The count is decremented first; while other clients remain, the service is left
                // running.
                RemoveClient();

                if (ClientCount != 0)
                {
                    return;
                }

                try
                {
                    // The last client asks the service to exit over a fresh RPC connection, which
                    // is disposed when this block ends.
                    using var installerApplication = await installerApplicationFactory.CreateAsync().ConfigureAwait(false);
                    logger.Information("Requesting exit of installer application.");
                    await installerApplication.ExitAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Failed during installer application shutdown");

                    if (installerServiceProcess == null)
                    {
                        // With no handle, meaning a service this instance did not launch, the
                        // failure is only logged; the finally below still runs.
                        return;
                    }

                    try
                    {
                        logger.Error("Force terminating installer service process after shutdown failed");
                        installerServiceProcess.Kill();
                    }
                    catch (Exception processKillException)
                    {
                        // A fresh status probe records in the error whether the service survived
                        // the failed kill.
                        var status = GetStatus();
                        logger.Error(processKillException, "Failed to kill installer process - IsRunning={IsRunning}", status.IsRunning);
                        // The inner exception is the original shutdown failure; the kill exception
                        // survives only as its type and message in Data.
                        throw new Exception("Failed to terminate installer process (see error details for additional data)", ex)
                        {
                            Data =
                            {
                                { "ProcessKillExceptionType", processKillException.GetType().ToString() },
                                { "ProcessKillExceptionMessage", processKillException.Message },
                                { "IsRunning", status.IsRunning }
                            }
                        };
                    }
                }
                finally
                {
                    // Runs on success, on the early return and on the rethrow, so the handle is
                    // dropped whenever the count reaches zero.
                    installerServiceProcess?.Dispose();
                    installerServiceProcess = null;
                }
            }
            finally
            {
                // Also releases the semaphore when RemoveClient throws on an unpaired stop.
                _ = processSemaphore.Release();
            }
        }

        /// <summary>
        /// Bypasses the semaphore and the client count; a connection or RPC failure is logged and
        /// reported as false.
        /// </summary>
        public async Task<bool> DeleteLogsAsync()
        {
            try
            {
                using var application = await installerApplicationFactory.CreateAsync().ConfigureAwait(false);
                return await application.DeleteLogsAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "DeleteLogsAsync failed");
                return false;
            }
        }

        public InstallerProcessStatus GetStatus()
        {
            try
            {
                // Without the first-instance event there is no service, and no wait is needed.
                if (!waitHandleFactory.CheckFirstInstanceExists())
                {
                    return new InstallerProcessStatus(false);
                }

                using var waitHandle = waitHandleFactory.Open();
                // Opening retries for up to about ten seconds, then the wait lasts up to ten more
                // for the initialize signal. A missing event or any other exception becomes false.
                return new InstallerProcessStatus(waitHandle.Wait(Timeout));
            }
            catch (Exception ex)
            {
                logger.Warning(ex, $"{nameof(GetStatus)}() returning False due to exception");
                return new InstallerProcessStatus(false);
            }
        }

        /// <summary>
        /// Launches the service executable and treats it as ready only once its initialize event is
        /// signaled within Timeout; otherwise it kills the process and reports Failure.
        /// </summary>
        private async Task<InstallerProcessStartResult> TryStartNewAsync()
        {
            using var activity = logger.StartActivity("Launch installer service process");

            var installerServiceFilePath = GetInstallerServiceExePath();

            ProcessStartInfo startInfo;
            // Both launches use shell execution; only the Storyline-bundled service is told so,
            // through IsBundledWithStorylineArg.
            if (installerServiceConfiguration.IsBundledWithThreeSixtyApp)
            {
                startInfo = new ProcessStartInfo
                {
                    FileName = installerServiceFilePath,
                    UseShellExecute = true,
                    Arguments = ""
                };
            }
            else
            {
                startInfo = new ProcessStartInfo
                {
                    FileName = installerServiceFilePath,
                    UseShellExecute = true,
                    Arguments = InstallerServiceConfiguration.IsBundledWithStorylineArg
                };
            }

            // Owned locally until handed to AddClientAsync; the finally disposes it on every
            // failure path.
            IProcess process = processFactory.Create(startInfo);
            try
            {
                var processStarted = process.Start();
                if (!processStarted)
                {
                    logger.Error("Failed to start installer service process {InstallerServiceFilePath}, returning {Result}.", installerServiceFilePath, InstallerProcessStartResult.Failure);
                    LogClientCount();
                    return InstallerProcessStartResult.Failure;
                }

                // Open itself throws WaitHandleCannotBeOpenedException when the event never
                // appears; that case is handled below.
                using (var waitHandle = waitHandleFactory.Open())
                {
                    if (!waitHandle.Wait(Timeout))
                    {
                        // Kills the started but unresponsive process before reporting Failure.
                        process.SafeKill();
                        logger.Error("Failed to wait for installer service process {InstallerServiceFilePath} to respond, returning {Result}.", installerServiceFilePath, InstallerProcessStartResult.Failure);
                        LogClientCount();
                        return InstallerProcessStartResult.Failure;
                    }
                }

                await AddClientAsync(process).ConfigureAwait(false);
                // Ownership now lies with installerServiceProcess, so clearing the local keeps the
                // finally from disposing it.
                process = null;

                logger.Information("Installer service process ready (StartedNewProcess: {StartedNewProcess})", true);

                return InstallerProcessStartResult.Success;
            }
            catch (WaitHandleCannotBeOpenedException ex)
            {
                // If the helper process does not respond or crashes during startup
                // opening the wait handle throws this exception.
                // Terminate the process so that no unusable helper process is left behind
                try
                {
                    // Errors from the kill are ignored; the result is Failure either way.
                    process.Kill();
                }
                catch
                {
                }

                logger.Error(ex, "Failed to open installer service process {InstallerServiceFilePath} wait handle, returning {Result}.", installerServiceFilePath, InstallerProcessStartResult.Failure);
                LogClientCount();
                return InstallerProcessStartResult.Failure;
            }
            catch (Win32Exception ex)
            {
                // Native code 1223 yields UserCancelledElevation, so callers can tell a declined
                // prompt from a real failure; any other native code is Failure.
                var result = ex.NativeErrorCode == ERROR_CANCELLED
                    ? InstallerProcessStartResult.UserCancelledElevation
                    : InstallerProcessStartResult.Failure;

                logger.Error(ex, "Encountered Win32Exception (NativeErrorCode={NativeErrorCode}) when attempting to start installer service process {InstallerServiceFilePath}, returning {Result}", ex.NativeErrorCode, installerServiceFilePath, result);
                LogClientCount();
                return result;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Unexpected exception while starting installer process {InstallerServiceFilePath}", installerServiceFilePath);
                // Unknown errors propagate after logging; StartAsync still releases its semaphore.
                throw;
            }
            finally
            {
                process?.Dispose();
            }
        }

        /// <summary>
        /// Only the first client, or one that launched a new process, stores the process and
        /// queries diagnostics; later clients only raise the count.
        /// </summary>
        private async Task AddClientAsync(IProcess newProcess = null)
        {
            // For example, a first start that joins a running service passes no process, so
            // isFirstClient is true and the stored handle becomes null. A second join at count one
            // returns right after incrementing.
            var isFirstClient = ClientCount == 0;
            ClientCount++;
            LogClientCount();

            if (!isFirstClient && newProcess == null)
            {
                return;
            }

            // Disposes any earlier handle before storing the new one.
            installerServiceProcess?.Dispose();
            installerServiceProcess = newProcess;

            try
            {
                logger.Information("Requesting diagnostics information of installer application.");
                InstallerServiceDiagnosticInformation diagnosticInformation;
                // Diagnostics go only to the log; a failure here never fails the start.
                using (var installerApplication = await installerApplicationFactory.CreateAsync().ConfigureAwait(false))
                {
                    diagnosticInformation = await installerApplication.GetDiagnosticInformationAsync().ConfigureAwait(false);
                }

                logger.Information("{DiagnosticInformation}", diagnosticInformation);
            }
            catch
            {
                // Diagnostics information was requested. Failing is acceptable.
            }
        }

        private void RemoveClient()
        {
            ClientCount--;
            LogClientCount();

            // For example, a Stop without a matching Start takes the count from 0 to -1 and
            // throws.
            if (ClientCount >= 0)
            {
                return;
            }

            logger.Error("Unpaired Start/Stop calls encountered!");
            throw new InvalidOperationException("Unpaired Start/Stop calls encountered!");
        }

        private void LogClientCount()
        {
            logger.Information("LogClientCount(): Current client count is {ClientCount}.", ClientCount);
        }

        private string GetInstallerServiceExePath()
        {
            // The 360 build looks in the running app's base directory; the Storyline path comes
            // from HelperProcessLocator.
            return installerServiceConfiguration.IsBundledWithThreeSixtyApp
                ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ThreeSixtyFileName)
                : HelperProcessLocator.FindNetFrameworkExePath(StorylineFileName);
        }
    }
}
