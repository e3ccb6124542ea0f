/*
 * Holds settings for a bulk translation of a single input file named by InputFileName, with source
 * language, glossary group, language map version, target languages and translation context.
 */
using MessagePack;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public record BulkTranslationParameters
{
    public string? InputFileName { get; init; }
    public string? SourceLanguageCode { get; init; }
    public string? GlossaryGroupId { get; init; }
    /// <summary>
    /// Being a non-nullable int, LanguageMapVersion reads 0 when no value is set.
    /// </summary>
    public int LanguageMapVersion { get; init; }
    public List<Zaldaren.Translation.ApiTargetLanguage>? TargetLanguages { get; init; }
    public Zaldaren.Translation.TranslationContext? TranslationContext { get; init; }
}
