/*
 * Carries the inputs for retranslating one media source into a single target language, with an
 * optional transcript and a request identifier, serialized by MessagePack.
 */
using MessagePack;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// With keys as property names, MessagePack writes each property under its name, so renaming a
/// property changes the serialized form.
/// </summary>
[MessagePackObject(true)]
public record BulkMediaRetranslationParameters
{
    public string? SourceLanguageCode { get; init; }
    public BulkMediaTranslationSource? SourceFile { get; init; }
    public string? TranslationRequestId { get; init; }
    public Zaldaren.Translation.ApiTargetLanguage? TargetLanguage { get; init; }
    public List<Zaldaren.Translation.MediaTranslationTranscriptSegment>? Transcript { get; init; }
}
