/*
 * Wraps the segment list of a media translation transcript, serialized under the JSON key "items".
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(true)]
public sealed partial class MediaTranslationTranscript
{
    [JsonProperty("items")]
    public List<Translation.MediaTranslationTranscriptSegment> Segments { get; private set; }
}
