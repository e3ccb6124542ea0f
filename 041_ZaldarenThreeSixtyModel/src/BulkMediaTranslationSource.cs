/*
 * Describes one media file to translate, with a display name, a content identifier and its own
 * list of target languages.
 */
using MessagePack;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public record BulkMediaTranslationSource
{
    public string? MediaType { get; init; } = "video";
    public string? SourceFile { get; init; }
    public string? DisplayName { get; init; }
    /// <summary>
    /// ContentId alone has a public setter, so it can be assigned after the record is created.
    /// </summary>
    public string? ContentId { get; set; }
    public List<Zaldaren.Translation.ApiTargetLanguage>? TargetLanguages { get; init; }
}
