/*
 * Loads configuration data from HKLM. For each entry of a key map, it reads the value named by the
 * entry's key under one registry path and stores that value's text under the entry's value, for
 * example a legacy name mapped to "Updates:Disabled". Failures to open the root or to read a value
 * are logged as warnings rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.Configuration.Internal;
using Zaldaren.Doubles.Win32;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Zaldaren.UserSettings.Internal
{
    /// <summary>
    ///     A value provider that reads the mapped values within HKLM under the supplied path.
    /// </summary>
    internal sealed class HklmRegistryConfigurationProvider : ConfigurationProvider
    {
        private readonly IRegistryUtils registryUtils;
        private readonly string registryPath;
        private readonly IReadOnlyDictionary<string, string> keyMap;
        private readonly ILogger logger;

        public HklmRegistryConfigurationProvider(
            IRegistryUtils registryUtils,
            string registryPath,
            IReadOnlyDictionary<string, string> keyMap,
            ILogger logger)
        {
            this.registryUtils = registryUtils;
            this.registryPath = registryPath;
            this.keyMap = keyMap;
            this.logger = logger;
        }

        /// <inheritdoc />
        public override void Load()
        {
            // Case-insensitive, so a lookup of "updates:disabled" finds "Updates:Disabled".
            var data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                using (IRegistryKey root = registryUtils.OpenLocalMachineKey())
                {
                    foreach (KeyValuePair<string, string> mapping in keyMap)
                    {
                        try
                        {
                            // A null result means there is nothing to store, so the target key is
                            // left out of the data rather than set to an empty string.
                            object raw = registryUtils.Read(root, registryPath, mapping.Key, null);
                            if (raw != null)
                            {
                                // The invariant culture keeps numeric text stable: a stored double
                                // 1.5 becomes "1.5" even under a culture that writes "1,5", and a
                                // DWORD 1 becomes "1".
                                data[mapping.Value] = Convert.ToString(raw, CultureInfo.InvariantCulture);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The catch for each entry lets one unreadable value be skipped while
                            // the remaining mappings are still read.
                            logger.Warning(ex, "Failed to read HKLM registry value {RegistryKey} from {RegistryPath}", mapping.Key, registryPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when opening the root key or walking the map fails; anything collected
                // before the failure is kept.
                logger.Warning(ex, "Failed to open HKLM registry path {RegistryPath}", registryPath);
            }

            // Assigned after both catches, so Data is replaced on every Load, and it is empty when
            // nothing could be read.
            Data = data;
        }
    }
}
