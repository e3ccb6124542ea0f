/*
 * Writes changed settings through to the legacy workspace store, converting each string to the
 * type of the matching settings property. At construction it keeps only those
 * LegacyKeyMaps.Workspace entries whose config path resolves to a public property on a type marked
 * with SettingGroupAttribute. Each call writes every mapped key, then saves the workspace once if
 * at least one write happened. A conversion or write failure is logged, reported and rethrown
 * before the save, leaving the rest of the loop undone.
 */
using System;
using System.Collections.Generic;
using Zaldaren.UserSettings.Attributes;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Zaldaren.UserSettings.Internal;
using Serilog;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.UserSettings.Persistence
{
    /// <summary>
    /// Writes changed setting values through to the legacy workspace settings.
    /// </summary>
    internal sealed class LegacyWorkspacePersister : ISettingsPersister
    {
        private readonly IWorkspaceSettingsAccessor workspaceAccessor;
        private readonly ILogger logger;

        /// <summary>
        /// Mapping from grouped config path ("Section:Property") to
        /// workspace settings key and the target property type.
        /// Built from <see cref="LegacyKeyMaps.Workspace"/>.
        /// </summary>
        private readonly IReadOnlyDictionary<string, WorkspaceMapping> workspaceMappings;

        public LegacyWorkspacePersister(IWorkspaceSettingsAccessor workspaceAccessor, ILogger logger, IEnumerable<Type> settingsTypes)
        {
            this.workspaceAccessor = workspaceAccessor;
            this.logger = logger;
            workspaceMappings = DiscoverWorkspaceMappings(settingsTypes);
        }

        public Task WriteChangedValuesAsync(IReadOnlyDictionary<string, string> values)
        {
            WriteLegacyWorkspaceValues(values);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a lookup from grouped config path to legacy workspace key from the
        /// canonical <see cref="LegacyKeyMaps.Workspace"/> table, enriched with the
        /// target property type from the settings types.
        /// </summary>
        private static Dictionary<string, WorkspaceMapping> DiscoverWorkspaceMappings(IEnumerable<Type> registeredSettingsTypes)
        {
            // Only attributed types take part, so in TryGetPropertyType the attribute is always
            // present and the name-based fallback applies only when its SectionPath is null.
            var groupTypes = registeredSettingsTypes
                .Where(t => t.GetCustomAttribute<SettingGroupAttribute>() != null)
                .ToList();

            var mappings = new Dictionary<string, WorkspaceMapping>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in Zaldaren.UserSettings.Internal.LegacyKeyMaps.Workspace)
            {
                if (TryGetPropertyType(groupTypes, kv.Value, out var propertyType))
                {
                    // Entries whose property cannot be found are left out, so those workspace keys
                    // are never written; if two workspace keys name the same config path, the last
                    // one enumerated wins.
                    mappings[kv.Value] = new WorkspaceMapping(kv.Key, propertyType);
                }
            }
            return mappings;
        }

        private static bool TryGetPropertyType(IEnumerable<Type> settingsTypes, string configPath, out Type propertyType)
        {
            // The config path splits at its first colon, e.g. "Editor:TabSize" gives section
            // "Editor" and property "TabSize"; a path without a colon cannot match any property.
            var colonIdx = configPath.IndexOf(':');
            if (colonIdx < 0)
            {
                propertyType = null;
                return false;
            }

            var sectionName = configPath.Substring(0, colonIdx);
            var propertyName = configPath.Substring(colonIdx + 1);

            foreach (var settingsType in settingsTypes)
            {
                var groupAttr = settingsType.GetCustomAttribute<SettingGroupAttribute>();
                // Without a SectionPath the section comes from the type name with every "Settings"
                // removed, so EditorSettings becomes "Editor".
                var sectionPath = groupAttr?.SectionPath ?? settingsType.Name.Replace("Settings", "");

                if (!sectionPath.Equals(sectionName, StringComparison.OrdinalIgnoreCase))
                    continue;

                // The property name is matched case-insensitively, and the first type in the given
                // order whose section matches and which has the property decides the target type.
                var prop = settingsType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (prop != null)
                {
                    propertyType = prop.PropertyType;
                    return true;
                }
            }

            propertyType = null;
            return false;
        }

        private void WriteLegacyWorkspaceValues(IReadOnlyDictionary<string, string> values)
        {
            var writtenCount = 0;

            foreach (var kv in values)
            {
                if (workspaceMappings.TryGetValue(kv.Key, out var mapping))
                {
                    try
                    {
                        var convertedValue = ConvertToPropertyType(kv.Value, mapping.PropertyType);
                        workspaceAccessor.Write(mapping.WorkspaceKey, convertedValue);
                        writtenCount++;
                        logger.Debug("Legacy workspace write-through for {Key} to {WorkspaceKey}",
                            kv.Key, mapping.WorkspaceKey);
                    }
                    catch (Exception ex)
                    {
                        logger.Warning(ex, "Failed legacy workspace write-through for {Key}", kv.Key);
                        Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();
                        throw;
                    }
                }
            }

            // Save runs once per call and is skipped when no key had a mapping.
            if (writtenCount > 0)
            {
                workspaceAccessor.Save();
            }
        }

        /// <summary>
        /// Common types are parsed explicitly, numbers with the invariant culture so "1.5" reads as
        /// 1.5 under any locale. A char takes only the first character, with empty or null giving
        /// '\0'. Enums parse by name or numeric string, case-sensitively. Any other type goes
        /// through Convert.ChangeType, which uses the current culture.
        /// </summary>
        private static object ConvertToPropertyType(string value, Type targetType)
        {
            if (targetType == typeof(string)) return value;
            if (targetType == typeof(char)) return string.IsNullOrEmpty(value) ? '\0' : value[0];
            if (targetType == typeof(bool)) return bool.Parse(value);
            if (targetType == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (targetType == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
            if (targetType == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            if (targetType == typeof(Guid)) return Guid.Parse(value);
            if (targetType.IsEnum) return Enum.Parse(targetType, value);
            return Convert.ChangeType(value, targetType);
        }

        /// <summary>
        /// Identifies a legacy workspace setting and its expected type.
        /// </summary>
        private readonly struct WorkspaceMapping
        {
            public string WorkspaceKey { get; }
            public Type PropertyType { get; }

            public WorkspaceMapping(string workspaceKey, Type propertyType)
            {
                WorkspaceKey = workspaceKey;
                PropertyType = propertyType;
            }
        }
    }
}
