/*
 * Bundles the state prepared for one text translation request: the text units, a lookup and
 * checksums tied to them, target languages and per-unit fingerprints, and a temporary source HTML
 * file that this object owns. Results stays an empty list until SetResults replaces it.
 */
using System;
using System.Collections.Generic;
using Zaldaren;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace Zaldaren.Globalization.Translation;

/// <summary>
/// Represents a prepared text translation payload.
/// </summary>
public sealed class PreparedTextTranslation : IDisposable
{
    private readonly TempFileReference sourceHtmlFile;

    internal IList<ITranslationTextUnit> TranslationUnits { get; }

    internal Dictionary<string, ITranslationTextUnit> TranslationUnitLookup { get; }

    internal Dictionary<ITranslationTextUnit, string> SourceCheckSums { get; }

    internal IReadOnlyList<ILanguage> TargetLanguages { get; }

    internal Dictionary<ITranslationTextUnit, IReadOnlyDictionary<string, string>> TargetFingerprints { get; }

    internal PreparedTextTranslation(
        IList<ITranslationTextUnit> translationUnits,
        TempFileReference sourceHtmlFile,
        Dictionary<string, ITranslationTextUnit> translationUnitLookup,
        Dictionary<ITranslationTextUnit, string> sourceCheckSums,
        IReadOnlyList<ILanguage>? targetLanguages = null,
        Dictionary<ITranslationTextUnit, IReadOnlyDictionary<string, string>>? targetFingerprints = null)
    {
        TranslationUnits    = translationUnits;
        TranslationUnitLookup = translationUnitLookup;
        SourceCheckSums     = sourceCheckSums;
        // Null optional arguments become empty collections, so readers of TargetLanguages and
        // TargetFingerprints need no null check.
        TargetLanguages     = targetLanguages ?? Array.Empty<ILanguage>();
        TargetFingerprints  = targetFingerprints ?? new Dictionary<ITranslationTextUnit, IReadOnlyDictionary<string, string>>();
        this.sourceHtmlFile        = sourceHtmlFile;
    }

    internal List<BulkTranslationResult> Results { get; private set; } = new ();

    internal string SourceFilePath => sourceHtmlFile.Path;

    /// <summary>
    /// Only the temporary source file is disposed; the collections passed in are left as they are.
    /// </summary>
    public void Dispose() => sourceHtmlFile.Dispose();

    /// <summary>
    /// The list reference is stored as given, not copied.
    /// </summary>
    internal void SetResults(List<BulkTranslationResult> results) => Results = results;
}
