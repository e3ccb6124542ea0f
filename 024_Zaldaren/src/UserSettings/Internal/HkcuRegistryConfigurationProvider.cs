/*
 * Supplies configuration values read from one HKCU registry path, renaming each registry value
 * name to a configuration key through a key map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.Configuration.Internal;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Zaldaren.UserSettings.Internal {
    internal sealed class HkcuRegistryConfigurationProvider : ConfigurationProvider {
        private readonly IRegistryUtils _registryUtils;
        private readonly string _registryPath;
        private readonly IReadOnlyDictionary<string, string> _keyMap;
        private readonly ILogger _logger;

        public HkcuRegistryConfigurationProvider(IRegistryUtils registryUtils, string registryPath, IReadOnlyDictionary<string, string> keyMap, ILogger logger) {
            this._registryUtils = registryUtils;
            this._registryPath = registryPath;
            this._keyMap = keyMap;
            this._logger = logger;
        }

        public override void Load() {
            // Keys are matched case-insensitively, and Data is replaced whole, so a value gone
            // from the registry disappears on the next Load.
            var data = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);

            foreach (var keyMapEntry in _keyMap) {
                try {
                    // A null result (the default passed in) is skipped; other values are stored as
                    // invariant-culture strings, so 1.5 stays "1.5" under any locale.
                    var rawValue = _registryUtils.Read(_registryPath, keyMapEntry.Key, null);
                    if (rawValue != null) {
                        data[keyMapEntry.Value] = Convert.ToString(rawValue, CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception e) {
                    // A failing entry is logged and skipped, so one unreadable value does not stop
                    // the others from loading.
                    _logger.Warning(e, "Failed to read HKCU registry value {RegistryKey} from {RegistryPath}", keyMapEntry.Key, _registryPath);
                }
            }

            Data = data;
        }

    }
}
