using System;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.Translation;

/// <summary>
/// The translation memory report the service keeps for one translated target language.
/// </summary>
[Serializable]
[MessagePackObject(true)]
public sealed class TranslationMemoryReport
{
    [JsonProperty("id")]
    public string Id { get; private set; }
}
