/*
 * Immutable record describing one text-to-speech model as read from snake_case JSON: its id and
 * name, capability flags, cost factors, per-request character limits, supported languages and
 * rates.
 */
using Newtonsoft.Json;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed record AiTtsModel
{
    [JsonProperty("model_id")]
    public string ModelId { get; init; }

    [JsonProperty("name")]
    public string Name { get; init; }

    /// <summary>
    /// Capability flags, cost factors and limits are nullable, so a key absent from the JSON leaves
    /// null rather than false or zero.
    /// </summary>
    [JsonProperty("can_be_finetuned")]
    public bool? CanBeFuneTuned { get; init; }

    [JsonProperty("can_do_text_to_speech")]
    public bool? CanDoTextToSpeech { get; init; }

    [JsonProperty("can_do_voice_conversion")]
    public bool? CanDoVoiceConversion { get; init; }

    [JsonProperty("can_use_style")]
    public bool? CanUseStyle { get; init; }

    [JsonProperty("can_use_speaker_boost")]
    public bool? CanUseSpeakerBoost { get; init; }

    [JsonProperty("serves_pro_voices")]
    public bool? ServesProVoices { get; init; }

    [JsonProperty("token_cost_factor")]
    public double? TokenCostFactor { get; init; }

    [JsonProperty("description")]
    public string Description { get; init; }

    [JsonProperty("requires_alpha_access")]
    public bool? RequiresAlphaAccess { get; init; }

    [JsonProperty("max_characters_request_free_user")]
    public int? MaxCharactersRequestFreeUser { get; init; }

    [JsonProperty("max_characters_request_subscribed_user")]
    public int? MaxCharactersRequestSubscribedUser { get; init; }

    [JsonProperty("maximum_text_length_per_request")]
    public int? MaximumTextLengthPerRequest { get; init; }

    /// <summary>
    /// Null when the JSON omits the key; otherwise one entry per supported language.
    /// </summary>
    [JsonProperty("languages")]
    public AiTtsLanguage[] Languages { get; init; }

    /// <summary>
    /// A single object rather than an array, despite the plural name.
    /// </summary>
    [JsonProperty("model_rates")]
    public AiTtsModelRate ModelRates { get; init; }

    [JsonProperty("concurrency_group")]
    public string ConcurrencyGroup { get; init; }
}
