/*
 * Holds settings for a bulk media translation: source language, glossary group, language map
 * version, media type and content format, the source files, the target languages, and a shared
 * translation context.
 */
using MessagePack;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public record BulkMediaTranslationParameters
{
    public string? SourceLanguageCode { get; init; }
    public string? GlossaryGroupId { get; init; }
    public int LanguageMapVersion { get; init; }
    /// <summary>
    /// An object initializer that omits these keeps "video" and "staticVideo"; an explicit null
    /// replaces them.
    /// </summary>
    public string? MediaType { get; init; } = "video";
    public string? ContentFormat { get; init; } = "staticVideo";
    public List<BulkMediaTranslationSource>? SourceFiles { get; init; }
    public List<Zaldaren.Translation.ApiTargetLanguage>? TargetLanguages { get; init; }
    public Zaldaren.Translation.TranslationContext? TranslationContext { get; init; }
}
