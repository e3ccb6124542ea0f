/*
 * Holds one retranslation outcome as three strings, filled from the JSON names given below or from
 * MessagePack keys equal to the property names.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(keyAsPropertyName: true)]
public sealed partial class MediaRetranslationResult {
    [JsonProperty("regeneratedFromRequestId")]
    public string RegeneratedFromRequestId { get; private set; }

    [JsonProperty("targetLanguageTag")]
    public string TargetLanguageTag { get; private set; }

    [JsonProperty("status")]
    public string Status { get; private set; }

    public MediaRetranslationResult() {
    }
}
