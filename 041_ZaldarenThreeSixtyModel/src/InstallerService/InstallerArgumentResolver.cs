/*
 * Turns an install or uninstall request into the single command-line string handed to the
 * installer bundle. GetArguments checks every enum input and picks the switch for the mode and
 * operation. For quiet mode only, it creates a BurnEmbeddedArguments whose pipe name, secret and
 * process id go on the command line; that object is also returned alongside the string. It then
 * appends a timestamped log path, the service family and version, and, for channel-specific
 * installs, an InstallFolder from IInstallLocationResolver.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Zaldaren.Diagnostics;
    using Zaldaren.Doubles.IO;
    using Zaldaren.Model;

    public sealed class InstallerArgumentResolver : IInstallerArgumentResolver
    {
        private const string SilentInstallArguments = "-quiet";
        private const string SilentUninstallArguments = "-uninstall -quiet";
        private const string PassiveInstallArguments = "-passive";
        private const string PassiveUninstallArguments = "-uninstall -passive";
        private const string InteractiveInstallArguments = "";
        private const string InteractiveUninstallArguments = "-uninstall";

        /// <summary>
        /// Computed once per process from the Bootstrapper endpoint, and sent only for quiet runs
        /// whose installer service family is Landara.
        /// </summary>
        private static readonly string ProgressServiceEndpointArgument = "ProgressServiceEndpoint=" + Endpoints.Bootstrapper.AbsoluteUri;

        private readonly Zaldaren.Doubles.IO.IPath path;
        private readonly ILogsDirectory logsDirectory;
        private readonly IInstallLocationResolver installLocationResolver;

        public InstallerArgumentResolver(
            Zaldaren.Doubles.IO.IPath path,
            ILogsDirectory logsDirectory,
            IInstallLocationResolver installLocationResolver)
        {
            this.path = path;
            this.logsDirectory = logsDirectory;
            this.installLocationResolver = installLocationResolver;
        }

        public InstallerArguments GetArguments(
            Version installerServiceVersion,
            ProductFamily installerServiceFamily,
            ProductFamily family,
            ProductChannel channel,
            ProductInstallOperation operation,
            ProductInstallMode mode,
            Architecture platformArchitecture,
            string installLocation = "")
        {
            // Because && binds tighter than ||, each operation and mode test groups as intended.
            // Any unknown value throws, with all five inputs placed in the exception's Data.
            if (!installerServiceFamily.IsKnownValue() ||
                !family.IsKnownValue() ||
                !channel.IsKnownValue() ||
                operation != ProductInstallOperation.Install && operation != ProductInstallOperation.Uninstall ||
                mode != ProductInstallMode.Interactive && mode != ProductInstallMode.Passive && mode != ProductInstallMode.Quiet)
            {
                throw new ArgumentException("Unrecognized enum value")
                {
                    Data =
                    {
                        { nameof(installerServiceFamily), installerServiceFamily },
                        { nameof(family), family },
                        { nameof(channel), channel },
                        { nameof(operation), operation },
                        { nameof(mode), mode },
                    }
                };
            }

            // After the check above, Quiet is the only mode that reaches the default arm, which
            // gives the -quiet switches. An interactive install adds an empty string, so the
            // joined line just gains an extra space.
            string installVerb = mode switch
            {
                ProductInstallMode.Interactive => operation == ProductInstallOperation.Install ? InteractiveInstallArguments : InteractiveUninstallArguments,
                ProductInstallMode.Passive => operation == ProductInstallOperation.Install ? PassiveInstallArguments : PassiveUninstallArguments,
                _ => operation == ProductInstallOperation.Install ? SilentInstallArguments : SilentUninstallArguments,
            };

            var arguments = new List<string>();
            // Stays null for interactive and passive runs, and callers receive that null in
            // InstallerArguments.EmbeddedArguments.
            BurnEmbeddedArguments embeddedArguments = null;

            // Embedded arguments are only for unattended operations
            bool unattended = mode == ProductInstallMode.Quiet;
            if (unattended)
            {
                embeddedArguments = new BurnEmbeddedArguments();
                arguments.Add("-burn.embedded");
                arguments.Add(embeddedArguments.PipeName);
                arguments.Add(embeddedArguments.PipeSecret);
                arguments.Add(embeddedArguments.ProcessId.ToString());
            }

            arguments.Add(installVerb);

            // Names the log after the family, channel and operation plus the local time to the
            // second: an install of family F on Beta gives F_Beta_Install_ followed by the
            // timestamp.
            var logFilename = $"{family}_{channel}_{operation}_{DateTime.Now:yyyyMMdd_HHmmss}.log";
            var logFilePath = path.Combine(logsDirectory.MachinePath, logFilename);
            arguments.Add("-l");
            // Quoted so a logs directory containing spaces stays a single argument.
            arguments.Add("\"" + logFilePath + "\"");

            if (unattended && installerServiceFamily == ProductFamily.Landara)
            {
                // Only add for unattended 360 installations
                arguments.Add(ProgressServiceEndpointArgument);
            }

            arguments.Add($"InstallerServiceFamily={installerServiceFamily}");
            arguments.Add($"InstallerServiceVersion={installerServiceVersion}");

            // Uninstalls, the Perpetual channel and an empty location send no InstallFolder;
            // otherwise the resolved folder is added in quotes.
            if (operation != ProductInstallOperation.Uninstall && channel != ProductChannel.Perpetual && !string.IsNullOrEmpty(installLocation))
            {
                var installFolder = installLocationResolver.GetInstallFolder(installLocation, family, channel, platformArchitecture);
                arguments.Add($"InstallFolder=\"{installFolder}\"");
            }

            // The pieces are joined with spaces in the order added: embedded pipe data, verb, log,
            // endpoint, family, version, folder.
            return new InstallerArguments
            {
                Arguments = string.Join(" ", arguments),
                EmbeddedArguments = embeddedArguments
            };
        }
    }
}
