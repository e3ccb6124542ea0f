/*
 * Defines a voice-accent list response read from JSON by the given field names and stored with
 * MessagePack keyed by property name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MessagePack;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.ThreeSixty.Model
{
    #region GETTING ACCENT DETAILS

    [MessagePackObject(true)]
    public sealed class AiConnectVoiceAccentsResponse
    {
        [JsonProperty("accents")]
        public List<AiConnectVoiceAccent> Accents { get; set; } = new List<AiConnectVoiceAccent>();
    }

    [MessagePackObject(true)]
    public sealed class AiConnectVoiceAccent
    {
        [JsonProperty("accent")]
        public string Accent { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
    #endregion

}
