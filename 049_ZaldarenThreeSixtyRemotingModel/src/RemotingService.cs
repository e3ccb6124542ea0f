/*
 * Locates, launches and stops the desktop service process. The constructor picks the registry key,
 * the install-folder value name and the process file name from whether the service is bundled with
 * the app. Start returns early if a first instance already exists; otherwise it resolves a path (a
 * shortcut, then an executable in the registry folder, then the bare file name), may reset the
 * service's wait handle, and launches through the shell. Kill stops the process whose id was last
 * given to UpdateProcessId, or every process with the service name when no id is held.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Threading;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;
using System.Collections.Generic;
using Win32 = Microsoft.Win32;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <inheritdoc />
    public sealed class RemotingService : IRemotingService
    {
        /// <summary>
        /// Carries the results for calculating the service process file path.
        /// </summary>
        private readonly record struct ServicePathResolution(
            string FilePath,
            string RegistryValue,
            IReadOnlyList<string> CheckedPaths);

        private readonly IDesktopServiceConfiguration desktopServiceConfiguration;
        private readonly IDesktopServiceWaitHandleFactory desktopServiceWaitHandleFactory;

        /// <summary>
        /// Guards currentProcessId, which UpdateProcessId writes and Kill reads, possibly from
        /// different threads.
        /// </summary>
        private readonly object processIdLock = new();

        /// <summary>
        /// Set only in the constructor and derived from the bundled flag; they stay fixed for the
        /// instance's lifetime.
        /// </summary>
        private readonly string desktopServiceRegistryKeyName;
        private readonly string installFolderRegistryValueName;
        private readonly string serviceProcessName;
        private readonly string serviceProcessFileName;
        private readonly string serviceProcessAdvertisedShortcut;

        /// <inheritdoc />
        public bool IsAlive
        {
            get
            {
                // Asks the wait handle factory whether a first service instance exists, and logs
                // an error whenever it does not, including when Start is probing before a launch.
                bool result = desktopServiceWaitHandleFactory.CheckFirstInstanceExists();
                if (!result)
                    Loggers.ThreeSixtyRemoting.LogError("Service process is not currently running");

                return result;
            }
        }

        /// <summary>
        /// Null means no known id, which makes Kill fall back to killing by process name.
        /// </summary>
        private int? currentProcessId;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemotingService"/> class.
        /// </summary>
        /// <param name="desktopServiceConfiguration">Desktop service configuration.</param>
        /// <param name="desktopServiceWaitHandleFactory">Desktop service wait handle factory.</param>
        /// <param name="subscriptionChannelInformation">Subscription channel information.</param>
        public RemotingService(
            IDesktopServiceConfiguration desktopServiceConfiguration,
            IDesktopServiceWaitHandleFactory desktopServiceWaitHandleFactory,
            ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            this.desktopServiceConfiguration = desktopServiceConfiguration;
            this.desktopServiceWaitHandleFactory = desktopServiceWaitHandleFactory;

            // Initialize private members
            desktopServiceRegistryKeyName = desktopServiceConfiguration.IsBundledWithThreeSixtyApp
                ? "Desktop Service"
                : "Storyline Service";

            // Both variants share the base value name; only the non-bundled service gets the
            // subscription channel id appended.
            installFolderRegistryValueName = "Install Location";
            if (!desktopServiceConfiguration.IsBundledWithThreeSixtyApp)
            {
                installFolderRegistryValueName = subscriptionChannelInformation.AppendChannelIdIfSet(installFolderRegistryValueName);
            }

            var serviceProduct = desktopServiceConfiguration.IsBundledWithThreeSixtyApp
                ? Product.DesktopService
                : Product.StorylineDesktopService;

            // For example, a process name "Svc.exe" gives serviceProcessName "Svc" (used by Kill's
            // name lookup) and shortcut "Svc.lnk" (tried first during path resolution).
            serviceProcessFileName = serviceProduct.GetProcessName();
            serviceProcessName = Path.GetFileNameWithoutExtension(serviceProcessFileName);
            serviceProcessAdvertisedShortcut = serviceProcessName + ".lnk";
        }

        /// <inheritdoc />
        public void Start()
        {
            // Launching stops here when a first instance already exists, so a running service is
            // never started twice.
            if (IsAlive)
                return;

            ServicePathResolution pathResolution = ResolveServiceProcessPath();
            string servicePath = pathResolution.FilePath;

            if (desktopServiceConfiguration.IsBundledWithThreeSixtyApp)
            {
                // Open(0) makes exactly one TryOpenExisting attempt: the retry counter becomes 1,
                // which exceeds 0, so it never sleeps and returns null when the handle does not
                // exist.
                var defaultRemotingConfiguration = new DefaultRemotingConfiguration();
                using EventWaitHandle desktopServiceWaitHandle = new RemotingWaitHandle(defaultRemotingConfiguration.Settings, defaultRemotingConfiguration.Server).Open(0);

                // If the desktop service wait handle is not null, it means the service is already running. Reset the handle to
                // indicate the client is starting/attempting to start the desktop service
                if (desktopServiceWaitHandle != null)
                {
                    // When the service's handle exists, it is reset to unsignalled before
                    // launching. If the reset fails, Start stops with a TimeoutException and
                    // nothing is launched.
                    if (!desktopServiceWaitHandle.Reset())
                    {
                        Loggers.ThreeSixtyRemoting.LogError("Failed to reset the remoting wait handle");
                        throw new TimeoutException("Timed out waiting to start service");
                    }
                }
            }

            // For the fallback path, which is only a file name, File.Exists checks relative to the
            // current working directory.
            if (!File.Exists(servicePath))
            {
                Loggers.ThreeSixtyRemoting.LogError(
                    "Unable to find the service process. CalculatedPath: {CalculatedPath}, RegistryValue: {RegistryValue}, CheckedPaths: {CheckedPaths}",
                    pathResolution.FilePath, pathResolution.RegistryValue ?? "(null)", string.Join("; ", pathResolution.CheckedPaths));
                throw new ServiceNotFoundException("Unable to find the service process on the user's system", pathResolution.FilePath, pathResolution.RegistryValue, pathResolution.CheckedPaths);
            }

            // UseShellExecute lets the ".lnk" shortcut path run as well as the executable. The
            // Process object is disposed at once without waiting, and the launched process keeps
            // running.
            try
            {
                using Process result = Process.Start(new ProcessStartInfo(servicePath) { UseShellExecute = true });
            }
            catch (Exception exception)
            {
                Loggers.ThreeSixtyRemoting.LogError(exception, "Failed to start the service process");
                throw new ServiceNotStartedException("There was an error starting the service process", exception);
            }
        }

        /// <inheritdoc />
        public void Kill(bool waitForExit = false)
        {
            int? processId;

            // Copies the id under the lock so the rest of Kill works on one stable value.
            lock (processIdLock)
                processId = currentProcessId;

            if (processId.HasValue)
            {
                // Kills by the stored id and then clears it, so a later Kill without a new
                // UpdateProcessId uses the name lookup.
                ProcessExtensions.SafeKill(processId.Value, waitForExit);
                UpdateProcessId(null);
                return;
            }

            // With no id stored, every process matching the service name is killed and its handle
            // disposed, which may be zero or several processes.
            Process[] processes = Process.GetProcessesByName(serviceProcessName);
            foreach (Process process in processes)
            {
                process.SafeKill(waitForExit);
                process.Dispose();
            }
        }

        /// <inheritdoc />
        public void UpdateProcessId(int? processId)
        {
            lock (processIdLock)
            {
                currentProcessId = processId;
            }
        }

        /// <summary>
        /// Resolves the file path to service process and records the attempted
        /// paths so failures can surface actionable diagnostics.
        /// </summary>
        /// <returns>
        /// A <see cref="ServicePathResolution"/> containing the file path to the
        /// service binary and diagnostic information gathered during resolution.
        /// </returns>
        private ServicePathResolution ResolveServiceProcessPath()
        {
            // Track each path we evaluated in priority order so downstream error
            // handling can report exactly what was attempted.
            var checkedPaths = new List<string>();

            // Reads the install folder from the machine-wide settings under the key and value
            // names chosen in the constructor.
            string registryValue = RegistryHelper.ReadFromMachineWideSettingsRegistryPath(
                desktopServiceRegistryKeyName,
                installFolderRegistryValueName);

            // A null or empty value skips both folder checks and goes straight to the fallback.
            if (!string.IsNullOrEmpty(registryValue))
            {
                // The shortcut wins over the executable. With registry folder F, checkedPaths
                // becomes [F\Svc.lnk], then [F\Svc.lnk, F\Svc.exe] if the shortcut is absent.
                string advertisedPath = Path.Combine(registryValue, serviceProcessAdvertisedShortcut);
                checkedPaths.Add(advertisedPath);
                if (File.Exists(advertisedPath))
                {
                    Loggers.ThreeSixtyRemoting.LogInformation("Resolved service path as advertised shortcut at {ServicePath}", advertisedPath);
                    return new ServicePathResolution(advertisedPath, registryValue, checkedPaths);
                }

                string executablePath = Path.Combine(registryValue, serviceProcessFileName);
                checkedPaths.Add(executablePath);
                if (File.Exists(executablePath))
                {
                    Loggers.ThreeSixtyRemoting.LogInformation("Resolved service path as executable at {ServicePath}", executablePath);
                    return new ServicePathResolution(executablePath, registryValue, checkedPaths);
                }
            }

            // The bare file name is returned without an existence check; Start does that check and
            // reports every entry in checkedPaths if it fails.
            string fallbackPath = serviceProcessFileName;
            checkedPaths.Add(fallbackPath);
            Loggers.ThreeSixtyRemoting.LogWarning(
                "Could not find service in registry, falling back to {ServicePath}. RegistryValue: {RegistryValue}",
                fallbackPath, registryValue ?? "(null)");

            return new ServicePathResolution(fallbackPath, registryValue, checkedPaths);
        }
    }
}
