using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.Translation;

/// <summary>
/// The outcome of a bulk document translation for one target language: whether it was translated
/// and where the translated document was written, then how much of it was applied to the course.
/// Keys are property names.
/// </summary>
[MessagePackObject(true)]
public sealed class BulkTranslationResult
{
    private const string InsufficientCreditsStatus = "insufficient credits";

    public BulkTranslationResult(bool translated, string languageCode, string outputPath = null, string translationMemoryReportId = null)
    {
        Translated = translated;
        LanguageCode = languageCode;
        OutputPath = outputPath;
        TranslationMemoryReportId = translationMemoryReportId;
    }

    public bool Translated { get; }

    public string LanguageCode { get; }

    public string OutputPath { get; }

    public string TranslationMemoryReportId { get; }

    public string TranslationRequestId { get; set; }

    /// <summary>
    /// The glossary the service used for this target; null when none was used.
    /// </summary>
    public string GlossaryId { get; set; }

    /// <summary>
    /// The service's progress status for this target, such as "complete" or "error".
    /// </summary>
    public string ProgressStatus { get; set; }

    public bool Expired { get; set; }

    [IgnoreMember]
    public bool InsufficientCredits => ProgressStatus == InsufficientCreditsStatus;

    public int FailedCount { get; set; }

    public bool Applied { get; set; }

    public int AppliedCount { get; set; }

    /// <summary>
    /// The applied texts of this target whose follow-up work failed and can be started again.
    /// </summary>
    [IgnoreMember]
    public List<TranslationArgs> RetriableTranslations { get; } = new List<TranslationArgs>();

    [IgnoreMember]
    public FontFallbackAnalytics FontFallbackAnalytics { get; set; }
}
