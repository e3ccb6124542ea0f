using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Globalization;

namespace Zaldaren.Translation;

/// <summary>
/// One translated text to set on a unit for a language: the value, the source check sum it was
/// made from, and what setting it gave (status, and the task of work it started, with its retry).
/// </summary>
public sealed class TranslationArgs
{
    public TranslationArgs(ITranslationTextUnit unit, ILanguage language, string value, string sourceChecksum,
        bool isUpdateOnly, BulkTranslationResult bulkTranslationResult, CancellationToken cancellationToken)
    {
        Unit = unit;
        Language = language;
        Value = value;
        SourceChecksum = sourceChecksum;
        IsUpdateOnly = isUpdateOnly;
        BulkTranslationResult = bulkTranslationResult;
        CancellationToken = cancellationToken;
    }

    public TranslationArgs(ITranslationTextUnit unit, ILanguage language, string value, string propertyName)
        : this(unit, language, value, unit?.SourceCheckSum, false, null, CancellationToken.None)
    {
        PropertyName = propertyName;
    }

    public ITranslationTextUnit Unit { get; }

    /// <summary>The unit as the apply notifications take it.</summary>
    public ITranslatableUnit TranslatableUnit => Unit;

    public ILanguage Language { get; }

    public string Value { get; set; }

    public string SourceChecksum { get; }

    public bool IsUpdateOnly { get; }

    public BulkTranslationResult BulkTranslationResult { get; }

    public CancellationToken CancellationToken { get; }

    public string PropertyName { get; }

    public FontFallbackAnalytics FontFallbackAnalytics { get; set; }

    public TranslationStatus Status { get; set; }

    /// <summary>Work the set started (e.g. audio made for the text), or null.</summary>
    public Task Task { get; set; }

    /// <summary>Starts that work again after it failed.</summary>
    public Func<Task> RetryTask { get; set; }

    public bool HasFailed => Status.HasFlag(TranslationStatus.Failed);

    public bool CanRetry => RetryTask != null && Status.HasFlag(TranslationStatus.Failed);
}
