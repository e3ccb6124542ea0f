/*
 * Captures one language's translation target values as a map from path to string, and compares two
 * such maps against a set of paths that are expected to change. Capture runs the translations JSON
 * builder over a review-type player writer that writes into a throwaway temporary folder, then
 * flattens the built items into the map. Validation takes an earlier and a later map of that shape
 * and sorts paths into unexpected changes, removed items and already-matching items. An expected
 * path matches a key exactly or through the suffix that GetExpectedSuffix derives from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Player;

namespace ElbeLia.Review
{
    /// <summary>
    /// Handles translation snapshot operations for validation
    /// </summary>
    public class TranslationSnapshotService : ITranslationSnapshotService
    {
        private readonly ITranslationsJsonBuilder translationsJsonBuilder;

        public TranslationSnapshotService(ITranslationsJsonBuilder translationsJsonBuilder)
        {
            this.translationsJsonBuilder = translationsJsonBuilder ?? throw new ArgumentNullException(nameof(translationsJsonBuilder));
        }

        public Dictionary<string, object> CaptureCurrentTargetValues(IProject project, Zaldaren.Translation.ILanguage targetLanguage)
        {
            var values = new Dictionary<string, object>();
            // A fresh Guid-named folder keeps concurrent captures apart. The finally block removes
            // the folder again.
            var tempOutputPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(tempOutputPath);

            try
            {
                var publishSettings = PublishSetting.FromXml("<root></root>", string.Empty);
                publishSettings.Language = targetLanguage;
                publishSettings.PrimaryLanguage = project.Languages.PrimaryLanguage;
                var playerPublishSettings = new PlayerPublishSettings(publishSettings, string.Empty, project.Title);

                // Every player part except Ai is requested, with translation files included.
                var builderSettings = new PlayerWriterSettings([], playerPublishSettings.ContentName)
                {
                    Parts = PlayerParts.Full & ~PlayerParts.Ai,
                    PublishType = PlayerWriterType.Review,
                    IncludeTranslationFiles = true,
                    PublishSettingsOverride = playerPublishSettings
                };

                var writer = PlayerWriter.Create(tempOutputPath, builderSettings);
                writer.ContentProvider = project;

                var translations = translationsJsonBuilder.Build(writer, project);

                // A null result or null child list yields an empty map.
                if (translations?.Children != null)
                {
                    foreach (var child in translations.Children)
                    {
                        var pathKey = child.Path.ToString();
                        // String targets are kept as is, JObject targets become their JSON text,
                        // and null targets or other item types become an empty string.
                        var value = child switch
                        {
                            TranslationsItem<string> stringItem => stringItem.Target ?? string.Empty,
                            TranslationsItem<Newtonsoft.Json.Linq.JObject> jobjectItem => jobjectItem.Target?.ToString() ?? string.Empty,
                            _ => string.Empty,
                        };
                        // The indexer is used rather than Add, so a repeated path keeps the value
                        // of its last child.
                        values[pathKey] = value;
                    }
                }
            }
            finally
            {
                // Cleanup errors are swallowed so that they cannot replace the returned values or
                // an exception thrown in the try block.
                try
                {
                    if (Directory.Exists(tempOutputPath))
                    {
                        Directory.Delete(tempOutputPath, true);
                    }
                }
                catch { }
            }

            return values;
        }

        public ValidationDifferenceDetails ValidateTargetValueDifferences(Dictionary<string, object> preApplyValues,
            Dictionary<string, object> postApplyValues, HashSet<string> expectedChangedPaths)
        {
            var result = new ValidationDifferenceDetails();

            // A null map contributes no keys here, so the union covers paths present on either
            // side.
            var preKeys = preApplyValues?.Keys.ToList() ?? [];
            var postKeys = postApplyValues?.Keys.ToList() ?? [];
            var allKeys = preKeys.Union(postKeys).ToList();

            var expectedDescriptors = expectedChangedPaths
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(p => new { Path = p, Suffix = GetExpectedSuffix(p) })
                .ToList();

            // A key counts as unexpected when its value differs and it matches no expected
            // descriptor, either exactly or by suffix.
            foreach (var key in allKeys.Where(key => ChangedValue(key) && !IsExpected(key)))
            {
                result.UnexpectedChanges.Add(key);
            }

            foreach (var exp in expectedDescriptors)
            {
                // A suffix can match several keys. For example, the suffix "text.id5" matches both
                // "a.b.text.id5" and "c.d.text.id5".
                var matches = allKeys.Where(k => string.Equals(k, exp.Path, StringComparison.Ordinal) || k.EndsWith(exp.Suffix, StringComparison.Ordinal)).ToList();
                if (!matches.Any())
                {
                    result.RemovedItems.Add(exp.Path);
                    continue;
                }

                var removed = false;
                var anyValueChanged = false;

                // Only the first key that was removed or changed decides the outcome. A removal is
                // checked before a value change, so a removed key lands in RemovedItems even if
                // its old value was empty.
                foreach (var k in matches)
                {
                    var existedBefore = preApplyValues.ContainsKey(k);
                    var existsAfter = postApplyValues.ContainsKey(k);

                    if (existedBefore && !existsAfter)
                    {
                        removed = true;
                        break;
                    }

                    else if (ChangedValue(k))
                    {
                        anyValueChanged = true;
                        break;
                    }
                }

                if (removed)
                {
                    result.RemovedItems.Add(exp.Path);
                    continue;
                }

                // The path matched keys, but none was removed or changed, so it is recorded as
                // already matching.
                if (!anyValueChanged)
                {
                    result.AlreadyMatching.Add(exp.Path);
                }
            }

            return result;

            // A missing key and a null value both compare as an empty string. So a key absent
            // before and empty after counts as unchanged.
            bool ChangedValue(string key)
            {
                preApplyValues.TryGetValue(key, out var oldVal);
                var valueExists = postApplyValues.TryGetValue(key, out var newVal);
                var oldStr = oldVal?.ToString() ?? string.Empty;
                var newStr = valueExists ? (newVal?.ToString() ?? string.Empty) : string.Empty;
                return !string.Equals(oldStr, newStr, StringComparison.Ordinal);
            }

            bool IsExpected(string key)
            {
                return expectedDescriptors.Any(exp => string.Equals(key, exp.Path, StringComparison.Ordinal) || key.EndsWith(exp.Suffix, StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Extracts the suffix from a path for partial matching.
        /// </summary>
        /// <param name="path">The path to extract the suffix from</param>
        /// <returns>The suffix portion of the path (everything after the language code)</returns>
        internal static string GetExpectedSuffix(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            // For example, "a.b.text.id5.x" gives "text.id5", "a.b.text" gives "text", and "a.b"
            // (fewer than three segments) is returned whole.
            var segments = path.Split('.');

            if (segments.Length < 3)
            {
                return path;
            }

            var contentType = segments[2];

            var fileId = segments.Length > 3 ? segments[3] : null;

            if (fileId != null)
            {
                return $"{contentType}.{fileId}";
            }

            return contentType;
        }
    }
}
