/*
 * Wraps the results array of MediaTargetTranslationResult items; nothing initializes the list, so
 * it is null when results is missing.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(keyAsPropertyName: true)]
public sealed partial class MediaTranslationRequests {
    [JsonProperty("results")]
    public List<MediaTargetTranslationResult> Results { get; private set; }

    public MediaTranslationRequests() {
    }
}
