using System.Collections.Generic;

namespace Zaldaren.Translation;

/// <summary>
/// The outcome of a media translation for one target language: whether the media is translatable
/// and was translated, where the translated media was written, with its transcript; then whether
/// it was applied to the course.
/// </summary>
public sealed class MediaTranslationTranscriptResult
{
    public bool IsTranslatable { get; set; }

    public bool Translated { get; set; }

    public string LanguageCode { get; set; }

    public string OutputPath { get; set; }

    public string TranslationRequestId { get; set; }

    public List<MediaTranslationTranscriptSegment> Transcript { get; set; }

    public bool Applied { get; set; }

    public int AppliedCount { get; set; }
}
