/*
 * Builds the command-line text for a bundle installer from product family, channel, operation and
 * UI mode. Install requests start from mode-specific switches, may gain the service version and
 * the resolved install folder, and end with a timestamped log path under the machine logs
 * directory. Uninstall requests skip the install folder. Silent mode also puts -burn.embedded pipe
 * data in front and the progress endpoint after the switches, and it returns that data with the
 * text.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    using System;
    using System.Runtime.InteropServices;
    using Zaldaren.Diagnostics;
    using Zaldaren.Doubles.IO;
    using Zaldaren.Model;
    using Zaldaren.ThreeSixty.Model;

    internal sealed class InstallerArgumentResolver : IInstallerArgumentResolver
    {
        /// <summary>
        /// Base switches per mode. Interactive install has none, so its text starts empty and each
        /// later append begins with a space.
        /// </summary>
        private const string SilentInstallArguments = "-quiet";
        private const string SilentUninstallArguments = "-uninstall -quiet";
        private const string PassiveInstallArguments = "-passive";
        private const string PassiveUninstallArguments = "-uninstall -passive";
        private const string InteractiveInstallArguments = "";
        private const string InteractiveUninstallArguments = "-uninstall";

        /// <summary>
        /// Built once, when the type is initialized, as ProgressServiceEndpoint=&lt;pipe URI&gt;;
        /// only silent mode uses it.
        /// </summary>
        private static readonly string ProgressServiceEndpointArgument = SharedInstallerArguments.ProgressServiceEndpointArgumentName
            + SharedInstallerArguments.ArgumentValueDelimiter + Endpoints.Bootstrapper.AbsoluteUri;

        private readonly IPath path;
        private readonly ILogsDirectory logsDirectory;
        private readonly IInstallLocationResolver installLocationResolver;

        /// <summary>
        /// Dependencies are stored without checks. path and logsDirectory are used for every
        /// result, the resolver only for installs that have a location.
        /// </summary>
        public InstallerArgumentResolver(IPath path, ILogsDirectory logsDirectory, IInstallLocationResolver installLocationResolver)
        {
            this.path = path;
            this.logsDirectory = logsDirectory;
            this.installLocationResolver = installLocationResolver;
        }

        public InstallerArguments GetArguments(ProductFamily family, ProductChannel channel, ProductInstallOperation operation, ProductInstallMode mode, Architecture platformArchitecture, string installLocation = "")
        {
            // Unknown family or channel is rejected before the operation is examined, so it is
            // reported even when the operation is also unsupported.
            if (family == ProductFamily.Unknown || channel == ProductChannel.Unknown)
            {
                throw new ArgumentOutOfRangeException($"Unrecognized product or family: {nameof(ProductFamily)}={family} {nameof(ProductChannel)}={channel}");
            }

            switch (operation)
            {
                case ProductInstallOperation.Install:
                    return GetInstallArguments(family, channel, mode, platformArchitecture, installLocation);

                case ProductInstallOperation.Uninstall:
                    // Uninstall takes no architecture or installLocation, so an uninstall never
                    // passes InstallFolder.
                    return GetUninstallArguments(family, channel, mode);

                default:
                    throw new ArgumentOutOfRangeException($"Unrecognized operation: {operation}");
            }
        }

        private InstallerArguments GetInstallArguments(ProductFamily family, ProductChannel channel, ProductInstallMode mode, Architecture platformArchitecture, string installLocation)
        {
            // Every mode applies the install location first and the log path last, so -l is always
            // the final argument.
            switch (mode)
            {
                case ProductInstallMode.Interactive:
                    return AppendLogFilePathArgument(AppendInstallLocationArgument(InteractiveInstallArguments, family, channel, platformArchitecture, installLocation), family, channel, ProductInstallOperation.Install);

                case ProductInstallMode.Passive:
                    return AppendLogFilePathArgument(AppendInstallLocationArgument(PassiveInstallArguments, family, channel, platformArchitecture, installLocation), family, channel, ProductInstallOperation.Install);

                case ProductInstallMode.Silent:
                    // One instance per call. The same pipe name, secret and process id go into the
                    // text and into the returned EmbeddedArguments.
                    var embeddedArguments = new BurnEmbeddedArguments();
                    // Resulting order: -burn.embedded <name> <secret> <pid> -quiet
                    // ProgressServiceEndpoint=<uri>, then the optional InstallerServiceVersion and
                    // InstallFolder, then -l "<log>".
                    return AppendLogFilePathArgument(AppendInstallLocationArgument(AppendSilentArguments(SilentInstallArguments, embeddedArguments), family, channel, platformArchitecture, installLocation), family, channel, ProductInstallOperation.Install, embeddedArguments);

                default:
                    throw new ArgumentOutOfRangeException($"Unrecognized mode: {mode}");
            }
        }

        private InstallerArguments GetUninstallArguments(ProductFamily family, ProductChannel channel, ProductInstallMode mode)
        {
            switch (mode)
            {
                case ProductInstallMode.Interactive:
                    return AppendLogFilePathArgument(InteractiveUninstallArguments, family, channel, ProductInstallOperation.Uninstall);

                case ProductInstallMode.Passive:
                    return AppendLogFilePathArgument(PassiveUninstallArguments, family, channel, ProductInstallOperation.Uninstall);

                case ProductInstallMode.Silent:
                    // Same pairing as silent install, with uninstall switches and no install
                    // folder.
                    var embeddedArguments = new BurnEmbeddedArguments();
                    return AppendLogFilePathArgument(AppendSilentArguments(SilentUninstallArguments, embeddedArguments), family, channel, ProductInstallOperation.Uninstall, embeddedArguments);

                default:
                    throw new ArgumentOutOfRangeException($"Unrecognized mode: {mode}");
            }
        }

        /// <summary>
        /// Puts the mode switches between the embedded pipe data and the progress endpoint
        /// argument.
        /// </summary>
        private static string AppendSilentArguments(string arguments, BurnEmbeddedArguments embeddedArguments)
            => $"-burn.embedded {embeddedArguments.PipeName} {embeddedArguments.PipeSecret} {embeddedArguments.ProcessId} {arguments} {ProgressServiceEndpointArgument}";

        /// <summary>
        /// embeddedArguments defaults to null for interactive and passive modes, so only silent
        /// results carry pipe data.
        /// </summary>
        private InstallerArguments AppendLogFilePathArgument(
            string arguments,
            ProductFamily family,
            ProductChannel channel,
            ProductInstallOperation operation,
            BurnEmbeddedArguments embeddedArguments = default(BurnEmbeddedArguments))
        {
            return new InstallerArguments
            {
                Arguments = $"{arguments} -l \"{path.Combine(logsDirectory.MachinePath, $"{family}_{channel}_{operation}_{DateTime.Now:yyyyMMdd_HHmmss}.log")}\"",
                EmbeddedArguments = embeddedArguments
            };
        }

        private string AppendInstallLocationArgument(string arguments, ProductFamily family, ProductChannel channel, Architecture platformArchitecture, string installLocation)
        {
            // Left unchanged when no location is given or the channel is Universal. Otherwise this
            // assembly's version and the resolved folder are appended, with the folder quoted
            // because it can contain spaces such as " x64".
            return !string.IsNullOrEmpty(installLocation) && channel != ProductChannel.Universal
                ? $"{arguments} InstallerServiceVersion={GetType().Assembly.GetName().Version} InstallFolder=\"{installLocationResolver.GetInstallFolder(installLocation, family, channel, platformArchitecture)}\""
                : arguments;
        }
    }
}
