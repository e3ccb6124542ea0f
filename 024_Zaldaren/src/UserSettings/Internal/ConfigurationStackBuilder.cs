/*
 * Assembles the layered user configuration from, in order: workspace XML, one HKCU registry source
 * per legacy key map entry, the user-settings.json file, pending in-memory changes, an HKLM
 * registry key, ZALDAREN_ environment variables and command-line arguments. As with any
 * ConfigurationBuilder, a later source overrides an earlier one for the same key, so command-line
 * arguments take precedence over all others.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.Configuration.Internal;
using Zaldaren.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.CommandLine;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Serilog;

namespace Zaldaren.UserSettings.Internal {
    internal sealed class ConfigurationStackBuilder {
        private const string SettingsFileName = "user-settings.json";
        private const string ZaldarenFolderName = "Zaldaren";
        private const string EnvironmentVariablePrefix = "ZALDAREN_";

        private readonly IRegistryUtils _registryUtils;
        private readonly IWorkspaceSettingsAccessor _workspaceAccessor;
        private readonly ILogger _logger;

        private readonly IPendingUserChanges<string, string> _pendingUserChanges;

        public ConfigurationStackBuilder(IRegistryUtils registryUtils, IWorkspaceSettingsAccessor workspaceAccessor, ILogger logger, IPendingUserChanges<string, string> pendingUserUserChanges) {
            this._registryUtils = registryUtils;
            this._workspaceAccessor = workspaceAccessor;
            this._logger = logger;
            this._pendingUserChanges = pendingUserUserChanges;
        }

        public IConfigurationRoot Build() {
            var settingsFilePath = GetSettingsFilePath();

            var builder = new ConfigurationBuilder();

            // Added first, so it has the lowest precedence and every later source can override its
            // keys.
            builder.Add(new WorkspaceXmlConfigurationSource(_workspaceAccessor, LegacyKeyMaps.Workspace, _logger));

            foreach (var keyMapEntry in LegacyKeyMaps.Hkcu) {
                builder.Add(new HkcuRegistryConfigurationSource(_registryUtils, keyMapEntry.Key, keyMapEntry.Value, _logger));
            }

            // The directory is created before the JSON source is added; a failure here is only
            // logged, so Build still returns a configuration.
            EnsureSettingsDirectory(settingsFilePath);
            builder.Add(new SafeJsonConfigurationSource(settingsFilePath, _logger));
            // Pending changes come after the JSON file, so a value not yet saved overrides the
            // stored one.
            builder.Add(new PendingChangesConfigurationSource(_pendingUserChanges));

            builder.Add(new HklmRegistryConfigurationSource(_registryUtils, "Software\\Zaldaren\\Common\\Settings", LegacyKeyMaps.Hklm, _logger));

            // The prefix is stripped and "__" becomes ":", so ZALDAREN_General__Culture sets
            // General:Culture.
            builder.Add(
                new EnvironmentVariablesConfigurationSource {
                                                                Prefix = EnvironmentVariablePrefix
                                                            });

            // The first element from GetCommandLineArgs is the program itself, so it is skipped
            // before the arguments are parsed.
            var cliArgs = Environment
                         .GetCommandLineArgs()
                         .Skip(1)
                         .ToArray();

            builder.Add(new CommandLineConfigurationSource { Args = cliArgs });

            return builder.Build();
        }

        private void EnsureSettingsDirectory(string settingsFilePath) {
            try {
                DirectoryUtils.TryCreateDirectory(Path.GetDirectoryName(settingsFilePath)!);
            }
            catch (Exception e) {
                _logger.Warning(e, "Failed to create settings directory for {SettingsFilePath}", settingsFilePath);
            }
        }

        internal static string GetSettingsFilePath() {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                ZaldarenFolderName,
                SettingsFileName);
        }

    }
}
