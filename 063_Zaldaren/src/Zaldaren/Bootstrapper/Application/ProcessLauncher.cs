/*
 * Starts applications after setup. It pairs each registry key from the install properties with a
 * process name, reads the install folder from that key, and launches the file found there. Each
 * launch is retried up to three times. When the installer runs elevated or as system, the process
 * is started non-elevated.
 */
using Zaldaren.CustomActions;

namespace Zaldaren.Bootstrapper.Application
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    internal sealed class ProcessLauncher : IProcessLauncher
    {
        /// <summary>
        /// Registry value under each launch key that holds the folder to launch from.
        /// </summary>
        private const string InstallLocationRegistryValueName = @"Install Location";
        private const int MaxRetries = 3;
        private readonly ILogger logger;
        private readonly IInstallProperties installProperties;
        private readonly IProcessFactory processFactory;
        private readonly INonVirtualizedRegistry nonVirtualizedRegistry;
        private readonly IProcessElevationDetector processElevationDetector;
        /// <summary>
        /// Maps a process name to its command-line arguments. The short constructor supplies a
        /// function that always returns an empty string.
        /// </summary>
        private readonly Func<string, string> processArgumentsFunc;

        public ProcessLauncher(
            ILogger logger,
            IInstallProperties installProperties,
            IProcessFactory processFactory,
            INonVirtualizedRegistry nonVirtualizedRegistry,
            IProcessElevationDetector processElevationDetector)
            : this(logger, installProperties, processFactory, nonVirtualizedRegistry, processElevationDetector, processName => string.Empty)
        {
        }

        public ProcessLauncher(
            ILogger logger,
            IInstallProperties installProperties,
            IProcessFactory processFactory,
            INonVirtualizedRegistry nonVirtualizedRegistry,
            IProcessElevationDetector processElevationDetector,
            Func<string, string> processArgumentsFunc = null)
        {
            this.logger = logger;
            this.installProperties = installProperties;
            this.processFactory = processFactory;
            this.nonVirtualizedRegistry = nonVirtualizedRegistry;
            this.processElevationDetector = processElevationDetector;
            this.processArgumentsFunc = processArgumentsFunc;
        }

        public void Launch()
        {
            // With no registry keys there is nothing to pair, so the method logs and returns
            // early.
            if (installProperties.LaunchProcessInstallLocationRegistryKeys.Any() == false)
            {
                logger.Log("No launch process install location registry keys, exiting");
                return;
            }

            // Zip stops at the shorter sequence, so extra keys or names are ignored. The registry
            // is read lazily, once per pair, as the loop below enumerates.
            var processTuples = installProperties.LaunchProcessInstallLocationRegistryKeys
                .Zip(
                    installProperties.LaunchProcessNames,
                    (registryKeyName, processName) =>
                        Tuple.Create(
                            nonVirtualizedRegistry.GetValue(registryKeyName, InstallLocationRegistryValueName, string.Empty).ToString(),
                            processName));

            foreach (var processTuple in processTuples)
            {
                logger.Log("Process tuple: {0}|{1}", processTuple.Item1, processTuple.Item2);
                // A missing value falls back to the empty default, so that pair is skipped rather
                // than launched from a relative path.
                if (processTuple.Item1 != string.Empty)
                {
                    // For example, folder C:\App and name app.exe give C:\App\app.exe.
                    var filePath = Path.Combine(processTuple.Item1, processTuple.Item2);
                    var arguments = processArgumentsFunc.Invoke(processTuple.Item2);
                    Launch(filePath, arguments);                    
                }
            }
        }

        /// <summary>
        /// Tries up to MaxRetries times and stops at the first success. Trace: a failure leaves
        /// attempts at 0, ++attempts makes it 1 and the loop continues; after the third failure
        /// attempts is 3, the loop exits, and nothing is thrown to the caller.
        /// </summary>
        private void Launch(string filePath, string arguments)
        {
            var launched = false;
            var attempts = 0;

            do
            {
                logger.Log("Launching {0}, Attempt number {1}", filePath, attempts + 1);

                try
                {
                    // When elevated or running as system, the child is started non-elevated;
                    // otherwise it is started normally.
                    if (processElevationDetector.IsCurrentProcessElevated() || processElevationDetector.IsSystem())
                    {
                        processFactory.StartNewNonElevated(filePath, arguments);
                    }
                    else
                    {
                        processFactory.StartNew(filePath, arguments);
                    }

                    launched = true;
                }
                catch (Exception e)
                {
                    logger.LogError("Exception occurred when attempting to launch {0}", e);
                }

                if (launched)
                {
                    break;
                }
            } while (++attempts < MaxRetries);
        }
    }
}
