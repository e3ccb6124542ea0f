/*
 * Saves a flat set of "Section:Property" string values to a JSON settings file. Each attempt
 * re-reads the current file, lays the new values over it, nests the result by section and writes
 * it to a temporary file that then takes the target's place. Any IOException, including one raised
 * by a failed merge read, triggers another try, up to three attempts 100 ms apart. After the last
 * one the error is reported and a wrapping IOException is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Serilog;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.UserSettings.Persistence
{
    internal sealed class JsonSettingsFilePersister : ISettingsPersister
    {
        /// <summary>
        /// Three attempts in total with two waits between them, so a lasting failure gives up after
        /// about 200 ms of delay plus the time of the attempts themselves.
        /// </summary>
        private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(100);
        private const int MaxRetries = 3;

        private readonly string settingsFilePath;
        private readonly ILogger logger;

        public JsonSettingsFilePersister(string settingsFilePath, ILogger logger)
        {
            this.settingsFilePath = settingsFilePath;
            this.logger = logger;
        }

        public async Task WriteChangedValuesAsync(IReadOnlyDictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFilePath));
            // The new content goes to a sibling ".tmp" file first, so the settings file is swapped
            // in one step rather than rewritten in place.
            var tempPath = settingsFilePath + ".tmp";
            IOException lastException = null;
            for (var attempt = 1; attempt <= MaxRetries; attempt++)
            {
                try
                {
                    // The merge runs inside the loop so each retry starts from the file as it
                    // stands at that moment.
                    var existing = await MergeWithExistingAsync(values).ConfigureAwait(false);
                    var json = BuildJson(existing);
                    File.WriteAllText(tempPath, json);
                    // File.Replace needs an existing destination, so the first save moves the
                    // temporary file instead; if the file appears between this check and the move,
                    // Move throws an IOException and the loop tries again.
                    if (File.Exists(settingsFilePath))
                        File.Replace(tempPath, settingsFilePath, null);
                    else
                        File.Move(tempPath, settingsFilePath);
                    logger.Debug("Settings persisted to {Path}", settingsFilePath);
                    return;
                }
                catch (IOException ex)
                {
                    lastException = ex;
                    logger.Warning(ex, "Failed to write settings file (attempt {Attempt}/{MaxRetries})", attempt, MaxRetries);
                    if (attempt < MaxRetries)
                        await Task.Delay(RetryDelay).ConfigureAwait(false);
                }
            }

            var ioException = new IOException("Settings file could not be saved.", lastException);
            // The last underlying exception is reported, while the caller receives the wrapper
            // that carries it as its inner exception.
            Instances.ErrorReporter?.SendSilentlyAsync(lastException).Forget();
            throw ioException;
        }

        /// <summary>
        /// Splits each key at its first colon, so "Ui:Grid:Size" becomes section "Ui" with property
        /// "Grid:Size"; a key without a colon throws ArgumentException, which the retry loop does
        /// not catch. Both levels sort case-insensitively, so {"ui:Theme":"Dark","Ui:Font":"Arial"}
        /// gives one section, named with whichever casing came first, holding Font then Theme.
        /// </summary>
        private static string BuildJson(IReadOnlyDictionary<string, string> values)
        {
            // Build nested object: Section -> Property -> StringValue
            var root = new SortedDictionary<string, SortedDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in values)
            {
                var key = kv.Key;
                var colonIdx = key.IndexOf(':');
                if (colonIdx < 0)
                    throw new ArgumentException("Settings keys must use 'Section:Property' format.", nameof(values))
                    {
                        Data = { ["Key"] = kv.Key }
                    };
                var sectionName = key.Substring(0, colonIdx);
                var propertyName = key.Substring(colonIdx + 1);
                if (!root.TryGetValue(sectionName, out var section))
                {
                    section = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    root[sectionName] = section;
                }
                section[propertyName] = kv.Value;
            }

            return JsonConvert.SerializeObject(root, Formatting.Indented);
        }

        /// <summary>
        /// Flattens the stored nested object back into "Section:Property" keys, then lets the new
        /// values overwrite matching keys case-insensitively. A file holding the JSON literal null
        /// yields only the new values. Any read or parse error becomes an IOException so the
        /// caller's retry loop handles it.
        /// </summary>
        private async Task<Dictionary<string, string>> MergeWithExistingAsync(IReadOnlyDictionary<string, string> newValues)
        {
            // Start with all existing entries to preserve sections/properties
            // that are not part of the new values.
            var merged = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(settingsFilePath))
            {
                try
                {
                    var json = File.ReadAllText(settingsFilePath);
                    var root = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(json);
                    if (root != null)
                    {
                        foreach (var sectionKv in root)
                        {
                            foreach (var propKv in sectionKv.Value)
                            {
                                merged[$"{sectionKv.Key}:{propKv.Key}"] = propKv.Value;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Warning(ex, "Failed to read existing settings file for merge");
                    throw new IOException("Failed to merge existing settings file.", ex);
                }
            }

            // New values override existing entries for the same key
            foreach (var kv in newValues)
            {
                merged[kv.Key] = kv.Value;
            }

            return merged;
        }
    }
}
