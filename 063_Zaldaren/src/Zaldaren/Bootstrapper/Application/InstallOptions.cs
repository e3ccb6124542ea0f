using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.IO;

namespace Zaldaren.Bootstrapper.Application
{
    /// <summary>
    /// The user's options, kept in Burn variables: the UI culture, the install folder and the
    /// service version, each settable from the command line (name=value), and the saved culture.
    /// </summary>
    internal sealed class InstallOptions : IInstallOptions
    {
        private const string CultureArgumentName = "Culture";
        private const string CultureVariableName = "CurrentUICulture";
        private const string CheckUpdatesVariableName = "CheckUpdates";
        private const string InstallFolderVariableName = "InstallFolder";
        private const string InstallerServiceVersionVariableName = "InstallerServiceVersion";
        private const string RegistrySettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zaldaren\Common\Settings";
        private const string RegistryValueCurrentUiCulture = "CurrentUICulture";
        private readonly IEngine engine;
        private readonly IEnvironment environment;
        private readonly IEnumerable<ICultureInfo> supportedCultureInfos;

        public InstallOptions(IBootstrapperCommand bootstrapperCommand,
                              IEnvironment environment,
                              IEnumerable<ICultureInfo> supportedCultureInfos,
                              IEngine engine,
                              INonVirtualizedRegistry nonVirtualizedRegistry)
        {
            this.supportedCultureInfos = supportedCultureInfos;
            this.engine = engine;
            this.environment = environment;

            // Argument names match case-insensitively; names not in this table are ignored.
            var argumentValueProcessors = new Dictionary<string, Action<string>>(StringComparer.InvariantCultureIgnoreCase)
            {
                { CultureArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, IsValidCulture, value => Culture = value) },
                { SharedInstallerArguments.InstallFolderArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, PathHelper.IsValidFilePath, value => InstallFolder = ResolveFolder(value)) },
                { SharedInstallerArguments.InstallerServiceVersionArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, IsValidString, value => engine.StringVariables[InstallerServiceVersionVariableName] = value.Trim()) }
            };

            foreach (var argument in bootstrapperCommand.GetCommandLineArgs())
            {
                var delimiter = argument.IndexOf(SharedInstallerArguments.ArgumentValueDelimiter, StringComparison.Ordinal);
                if (delimiter > 0 && argumentValueProcessors.TryGetValue(argument.Substring(0, delimiter), out var processor))
                {
                    processor(argument.Substring(delimiter + 1));
                }
            }

            LoadSavedSettings(nonVirtualizedRegistry);
        }

        /// <summary>
        /// The bundle asks for the update check by a non-zero CheckUpdates variable.
        /// </summary>
        public bool CheckUpdates => engine.StringVariables.Contains(CheckUpdatesVariableName)
                                    && !string.IsNullOrEmpty(engine.StringVariables[CheckUpdatesVariableName])
                                    && engine.StringVariables[CheckUpdatesVariableName] != "0";

        public string Culture
        {
            get => engine.StringVariables.Contains(CultureVariableName) ? engine.StringVariables[CultureVariableName] : null;
            set => engine.StringVariables[CultureVariableName] = value;
        }

        public string InstallFolder
        {
            get => engine.StringVariables.Contains(InstallFolderVariableName) ? engine.StringVariables[InstallFolderVariableName] : null;
            set => engine.StringVariables[InstallFolderVariableName] = value;
        }

        /// <summary>
        /// Only a bundle that defines the InstallFolder variable lets the folder be chosen.
        /// </summary>
        public bool SupportsCustomInstallLocation => engine.StringVariables.Contains(InstallFolderVariableName);

        /// <summary>
        /// A saved culture that is not supported is replaced by the default.
        /// </summary>
        private void LoadSavedSettings(INonVirtualizedRegistry nonVirtualizedRegistry)
        {
            var cultureSetting = nonVirtualizedRegistry.GetValue(RegistrySettingsKey, RegistryValueCurrentUiCulture, string.Empty)?.ToString();
            if (!string.IsNullOrWhiteSpace(cultureSetting) && supportedCultureInfos.All(cultureInfo => cultureInfo.Name != cultureSetting))
            {
                Culture = SupportedCultures.DefaultCulture.Name;
            }
        }

        private bool IsValidCulture(string testValue) => supportedCultureInfos.Any(supportedCultureInfo => supportedCultureInfo.Name.Equals(testValue, StringComparison.Ordinal));

        /// <summary>
        /// A relative argument is resolved against the current directory.
        /// </summary>
        private string ResolveFolder(string folder) => Path.Combine(environment.CurrentDirectory, folder);

        private static bool IsValidString(string testValue) => !string.IsNullOrWhiteSpace(testValue);

        /// <summary>
        /// Values that are blank or fail validation are skipped silently.
        /// </summary>
        private static void ProcessCommandLineArgument(string argumentValue, Func<string, bool> valueValidator, Action<string> successAction)
        {
            if (string.IsNullOrWhiteSpace(argumentValue) || !valueValidator(argumentValue))
            {
                return;
            }

            successAction(argumentValue);
        }
    }
}
