/*
 * Writes changed settings through to legacy registry values, but only for keys that have a known
 * registry location. The lookup is built once in the constructor by inverting LegacyKeyMaps.Hkcu.
 * Each write is done synchronously before a completed task is returned. A failing write is logged,
 * reported and rethrown, which stops the remaining keys while earlier writes stay in place.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Configuration.Internal;
using Zaldaren.UserSettings.Internal;
using Serilog;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.UserSettings.Persistence
{
    internal sealed class LegacyRegistryPersister : ISettingsPersister
    {
        private readonly IRegistryUtils _registryUtils;
        private readonly ILogger _logger;

        /// <summary>
        /// Mapping from grouped config path ("Section:Property") to
        /// the legacy registry location (subpath and value name).
        /// Built from <see cref="LegacyKeyMaps.Hkcu"/>.
        /// </summary>
        private readonly IReadOnlyDictionary<string, LegacySettingMapping> _legacyMappings;

        public LegacyRegistryPersister(IRegistryUtils registryUtils, ILogger logger)
        {
            _registryUtils = registryUtils;
            _logger = logger;
            _legacyMappings = DiscoverLegacyMappings();
        }

        public Task WriteChangedValuesAsync(IReadOnlyDictionary<string, string> values)
        {
            WriteLegacyRegistryValues(values);
            return Task.CompletedTask;
        }

        private void WriteLegacyRegistryValues(IReadOnlyDictionary<string, string> values)
        {
            foreach (var kv in values)
            {
                // Keys with no legacy location are skipped silently, so values that exist only in
                // the grouped format never reach the registry.
                if (_legacyMappings.TryGetValue(kv.Key, out var mapping))
                {
                    try
                    {
                        _registryUtils.Write(mapping.RegistrySubPath, mapping.ValueName, kv.Value);
                        _logger.Debug("Legacy write-through to {Path}\\{Name}", mapping.RegistrySubPath, mapping.ValueName);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warning(ex, "Failed legacy write-through for {Key}", kv.Key);
                        Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a lookup from grouped config path to legacy registry location
        /// from the canonical <see cref="LegacyKeyMaps.Hkcu"/> table.
        /// </summary>
        private static Dictionary<string, LegacySettingMapping> DiscoverLegacyMappings()
        {
            // Case-insensitive, so "ui:theme" finds the mapping stored for "Ui:Theme".
            var mappings = new Dictionary<string, LegacySettingMapping>(StringComparer.OrdinalIgnoreCase);
            foreach (var subPathKv in Zaldaren.UserSettings.Internal.LegacyKeyMaps.Hkcu)
            {
                foreach (var valueKv in subPathKv.Value)
                {
                    // The table is keyed by registry subpath, then value name, with the config
                    // path as the value. Inverting it means that if two registry values name the
                    // same config path, the one enumerated last wins. For example, an entry Sub →
                    // {Val → "Ui:Theme"} maps "Ui:Theme" to (Sub, Val).
                    mappings[valueKv.Value] = new LegacySettingMapping(subPathKv.Key, valueKv.Key);
                }
            }
            return mappings;
        }

        /// <summary>
        /// Identifies a registry location for a legacy setting value.
        /// </summary>
        internal readonly struct LegacySettingMapping
        {
            public string RegistrySubPath { get; }
            public string ValueName { get; }

            public LegacySettingMapping(string registrySubPath, string valueName)
            {
                RegistrySubPath = registrySubPath;
                ValueName = valueName;
            }
        }
    }
}
