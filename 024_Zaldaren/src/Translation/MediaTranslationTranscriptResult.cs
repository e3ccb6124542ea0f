using System.Collections.Generic;

namespace Zaldaren.Translation;

/// <summary>
/// The outcome of a media translation for one target language: the source file it is for, whether
/// the media is translatable and was translated, where the translated media was written, with its
/// transcript and the service's status and error code for the target; then whether it was applied
/// to the course.
/// </summary>
public sealed class MediaTranslationTranscriptResult
{
    public MediaTranslationTranscriptResult(
        bool translated,
        string sourcePath,
        string languageCode,
        string outputPath,
        string translationRequestId,
        List<MediaTranslationTranscriptSegment> transcript,
        string status,
        string errorCode)
    {
        Translated = translated;
        SourcePath = sourcePath;
        LanguageCode = languageCode;
        OutputPath = outputPath;
        TranslationRequestId = translationRequestId;
        Transcript = transcript;
        Status = status;
        ErrorCode = errorCode;
    }

    public bool IsTranslatable { get; set; }

    public bool Translated { get; set; }

    /// <summary>The source media file the target was translated from.</summary>
    public string SourcePath { get; set; }

    public string LanguageCode { get; set; }

    public string OutputPath { get; set; }

    public string TranslationRequestId { get; set; }

    public List<MediaTranslationTranscriptSegment> Transcript { get; set; }

    /// <summary>The service's status for the target, such as "complete" or "error".</summary>
    public string Status { get; set; }

    public string ErrorCode { get; set; }

    public bool Applied { get; set; }

    public int AppliedCount { get; set; }
}
