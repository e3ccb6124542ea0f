namespace Zaldaren.Globalization;

using Zaldaren.Threading;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Detects edits made directly to localized text on the translation workspace.
/// </summary>
internal static class TargetTextFingerprints {

    /// <summary>
    /// Captures the localized value of each target language for a translation unit.
    /// </summary>
    public static IReadOnlyDictionary<string, string> Read(ITranslationTextUnit translationUnit, IReadOnlyList<ILanguage> targetLanguages) {
        // Language names are keys compared ignoring case, so two target languages whose names
        // differ only in case make ToDictionary throw.
        return targetLanguages.ToDictionary(language => language.Name, language => ReadLanguage(translationUnit, language), StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Captures the localized value of each target language while yielding between languages.
    /// </summary>
    public static async Task<IReadOnlyDictionary<string, string>> ReadInSlicesAsync(ITranslationTextUnit translationUnit, IReadOnlyList<ILanguage> targetLanguages, IWorkSlicer workSlicer, CancellationToken cancellationToken) {
        // Same case-insensitive keys as Read, so Changed looks up either result the same way; a
        // duplicate name makes Add throw.
        var fingerprints = new Dictionary<string, string>(targetLanguages.Count, StringComparer.OrdinalIgnoreCase);
        for (var index = 0; index < targetLanguages.Count; index++) {
            if (index > 0) {
                // No yield before the first language; ConfigureAwait(true) resumes on the captured
                // context for the next read.
                await workSlicer.YieldIfDueAsync(cancellationToken).ConfigureAwait(true);
            }
            var language = targetLanguages[index];
            fingerprints.Add(language.Name, ReadLanguage(translationUnit, language));
        }
        return fingerprints;
    }

    /// <summary>
    /// Indicates whether the current localized value differs from snapshot.
    /// </summary>
    public static bool Changed(IReadOnlyDictionary<string, string> gathered, IReadOnlyDictionary<string, string> current, ILanguage language) {
        // A missing snapshot, missing current set, or a language absent from either counts as
        // unchanged rather than as an edit.
        return gathered != null &&
               current != null &&
               gathered.TryGetValue(language.Name, out var gatheredText) &&
               current.TryGetValue(language.Name, out var currentText) &&
               !string.Equals(gatheredText, currentText, StringComparison.Ordinal);
    }

    private static string ReadLanguage(ITranslationTextUnit translationUnit, ILanguage language) {
        // Captions live in a localized document rather than a flat localized text value.
        return Of(translationUnit.TranslationUnitFormat == TranslationUnitFormat.Captions
            ? translationUnit.GetLocalizedDocumentForLanguage(language)
            : translationUnit.GetLocalizedTextForLanguage(language));
    }

    private static string Of(string text) {
        using var sha = SHA256.Create();
        // Null text hashes like an empty string, so null and empty localized values never register
        // as a change.
        return System.Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
    }
}
