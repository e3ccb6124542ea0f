using System;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.Translation;

/// <summary>
/// One segment of a media transcript: its text and the id that ties it to the same segment in the
/// other languages. Keys are property names.
/// </summary>
[Serializable]
[MessagePackObject(true)]
public sealed class MediaTranslationTranscriptSegment
{
    [JsonProperty("pathId")]
    public string PathId { get; set; }

    [JsonProperty("text")]
    public string Text { get; set; }
}
