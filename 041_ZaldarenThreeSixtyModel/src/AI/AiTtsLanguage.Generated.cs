/*
 * Immutable record naming one text-to-speech language; the JSON key language_id fills
 * LanguageCode.
 */
using Newtonsoft.Json;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed record AiTtsLanguage
{
    [JsonProperty("language_id")]
    public string LanguageCode { get; init; }

    [JsonProperty("name")]
    public string Name { get; init; }
}
