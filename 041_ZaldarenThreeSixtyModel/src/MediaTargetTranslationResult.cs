/*
 * Pairs a status string with the full translation request it concerns, which JSON supplies under
 * the mediaTranslationRequest key rather than Request.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(keyAsPropertyName: true)]
public sealed partial class MediaTargetTranslationResult {
    [JsonProperty("status")]
    public string Status { get; private set; }

    [JsonProperty("mediaTranslationRequest")]
    public MediaTranslationRequest Request { get; private set; }

    public MediaTargetTranslationResult() {
    }
}
