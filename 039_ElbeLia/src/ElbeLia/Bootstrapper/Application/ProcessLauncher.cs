/*
 * Starts the configured follow-up programs. Launch() looks up each LaunchProcess's install folder
 * in the registry, skips entries with no folder, and passes folder plus process name to the
 * private Launch. That method tries up to three times and uses the non-elevated start whenever
 * this process is elevated or runs as SYSTEM.
 */
using System;
using System.Linq;
using System.IO;
using Zaldaren.CustomActions;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class ProcessLauncher : IProcessLauncher
    {
        private const int MaxRetries = 3;
        private readonly ILogger logger;
        private readonly IInstallProperties installProperties;
        private readonly INonVirtualizedRegistry nonVirtualizedRegistry;
        private readonly IProcessElevationDetector processElevationDetector;
        private readonly IProcessFactory processFactory;

        public ProcessLauncher(ILogger logger, IInstallProperties installProperties, INonVirtualizedRegistry nonVirtualizedRegistry, IProcessElevationDetector processElevationDetector, IProcessFactory processFactory)
        {
            this.logger = logger;
            this.installProperties = installProperties;
            this.nonVirtualizedRegistry = nonVirtualizedRegistry;
            this.processElevationDetector = processElevationDetector;
            this.processFactory = processFactory;
        }

        public void Launch()
        {
            if (!installProperties.LaunchProcesses.Any())
            {
                logger.Log("No launch processes, exiting");
                return;
            }

            foreach (var (installLocationRegistryKeyPath, installLocationRegistryKeyName, processName) in installProperties.LaunchProcesses)
            {
                // The empty-string default stands for a missing value, so such entries are logged
                // and skipped rather than launched from a relative path.
                var installFolderPath = nonVirtualizedRegistry.GetValue(installLocationRegistryKeyPath, installLocationRegistryKeyName, string.Empty).ToString();
                logger.Log("Process tuple: {0}|{1}", installFolderPath, processName);
                if (installFolderPath == string.Empty)
                {
                    continue;
                }
                var fileName = Path.Combine(installFolderPath, processName);
                // Programs are launched one after another with no arguments, and a failure for one
                // does not stop the next.
                Launch(fileName, string.Empty);
            }
        }

        private void Launch(string filePath, string arguments)
        {
            var hasStarted = false;
            var retryCounter = 0;
            // The counter is incremented in the condition: attempt 1 runs with counter 0, a
            // failure makes it 1 (< 3) for attempt 2, then 2 for attempt 3, and 3 ends the loop. A
            // success breaks out at once, and after three failures the method returns without
            // throwing.
            do
            {
                logger.Log("Launching {0}, Attempt number {1}", filePath, (retryCounter + 1));
                try
                {
                    // Checked again on every attempt. Process.Start would give the child this
                    // process's own token, so an elevated or SYSTEM installer goes through the
                    // shell-token path instead.
                    if (processElevationDetector.IsCurrentProcessElevated() || processElevationDetector.IsSystem())
                    {
                        processFactory.StartNewNonElevated(filePath, arguments);
                    }
                    else
                    {
                        processFactory.StartNew(filePath, arguments);
                    }
                    hasStarted = true;
                    break;
                }
                catch (Exception e)
                {
                    // The exception object fills the {0} placeholder, so the log line shows the
                    // exception text, not the file path.
                    logger.LogError("Exception occurred when attempting to launch {0}", e);
                }
            }
            while (++retryCounter < MaxRetries);
        }
    }
}
