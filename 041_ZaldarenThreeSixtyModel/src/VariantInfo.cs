/*
 * Describes one language variant in snake_case JSON: a language code, a translations string, a
 * title and a project Guid.
 */
using System;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record VariantInfo
{
    [JsonProperty("lang_code")]
    public string LanguageCode { get; init; } = default!;

    [JsonProperty("translations")]
    public string TranslationsPath { get; init; } = default!;

    [JsonProperty("title")]
    public string Title { get; init; } = default!;

    [JsonProperty("project_id")]
    public Guid ProjectId { get; init; } = default!;
}
