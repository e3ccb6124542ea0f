using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// MessagePack keys are property names, so renaming Status or Request breaks stored binary data.
/// </summary>
[MessagePackObject(true)]
public sealed class MediaTranslationResult
{
    [JsonProperty("status")]
    public string Status { get; private set; }

    /// <summary>
    /// JSON key differs from the property name; keep it when renaming Request.
    /// </summary>
    [JsonProperty("mediaTranslationRequest")]
    public MediaTranslationRequest Request { get; private set; }
}
